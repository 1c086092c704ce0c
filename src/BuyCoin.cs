/*
 * Sells coin packs through TJIap. BuyButtonClick builds a purchase request from the price and
 * coins entries at the button index. On success it starts PlayEffect, which plays the coin effect,
 * waits 0.8 seconds and then credits the coins. Index 0 is a one-time gift that also adds four
 * hints, calls ShopWater.FreeUnlock(3) and sets BuyFireGift, after which FreshPanel destroys item
 * 0 and shows item 5. ShowPanel stores a callback that receives the purchase result once and is
 * then cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BuyCoin : MonoBehaviour {
    public GameObject panel;
    public CoinEffect effect;
    public static BuyCoin Instance;

    public GameObject[] items;
    public Action <bool> action;
    /// <summary>
    /// price and coins are parallel arrays indexed by the button index, so both need an entry for
    /// every item button.
    /// </summary>
    private float[] price = new float[]  {6,1,5,10,20,30}; //售价
    private int[] coins = new int[] {600, 100,600,1500,3600,5600}; //获金币数

    private void Awake()
    {
        Instance = this;
        FreshPanel();
    }

    void FreshPanel()
    {
        if (PlayerPrefs.GetInt("BuyFireGift", 0) == 1)
        {
            // FreshPanel runs in Awake and again after the gift purchase, and this null check
            // stops a second call from destroying item 0 twice.
            if (items[0] != null)
            {
                Destroy(items[0]);
                items[0] = null;
            }
            if (!items[5].activeSelf)
            {
                items[5].SetActive(true);
            }
        }
    }

    public void BuyButtonClick(int index)
    {
        Debug.Log("index:"+index);
        string coinText =     index == 0 ? "首充礼包" : coins[index]+"金币";

        TJIap.Param param = new TJIap.Param();
        param.product.id = "productName";
        param.product.price = price[index];
        param.product.description = "购买" + coinText;
        // This callback only starts the effect; PlayEffect grants the coins, hints and the gift flag.
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            StartCoroutine(PlayEffect(index));
        });
        param.cbi.Add(TJ.DevKit.EventType.不发奖励, () =>
        {
            TJApp.ShowToast("购买失败");
            action?.Invoke(false);
            // Clearing the callback stops a later purchase made without ShowPanel from reusing it.
            action = null;
        });
        TJIap.Purchase(param);
    }

    IEnumerator PlayEffect(int index)
    {
        effect.PlayEffect();
        yield return new WaitForSeconds(0.8f);
        CoinData.Instance.currentCoinNum += coins[index];

        if (index == 0)
        {
            CoinData.Instance.hintNum += 4;
            ShopWater.FreeUnlock(3);
            PlayerPrefs.SetInt("BuyFireGift", 1);
            FreshPanel();
        }
        action?.Invoke(true);
        action = null;
        HidePaenl();
    }
    public void ShowPanel(Action<bool> act = null)
    {
        action = act;
        panel.SetActive(true);
    }

    public void HidePaenl()
    {
        panel.SetActive(false);
    }
}
