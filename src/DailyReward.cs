/*
 * Shows and grants the VIP daily reward. The amounts depend on the saved VipType (3, 7 or 30 days)
 * and, for 7, on whether the week pack is owned. ShowDailyRewardPanel displays the same numbers
 * that GetAward grants, so the two switches must change together. Without a VipType key the get
 * button stays enabled, but GetAward opens the Pay scene with PayType 3 instead of granting
 * anything.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyReward : MonoBehaviour {
    public GameObject panel;

    public Text coinNum;
    public Text hintNum;
    public Button get;
    public Button alreadyGet;
    public Text leftTime;

    public Text vipTime;
    public Text vip;

    public CoinEffect coinEffect;
    private void Awake()
    {
    }

    public void ShowDailyRewardPanel()
    {
        TJGsa.Event(new TJGsa.Param()
        {
            id = "Moon_card"
        });

        panel.SetActive(true);
        // The fallback of 3 only affects what is displayed: with no key saved, the panel shows the
        // 3-day amounts while the get button leads to payment.
        switch (PlayerPrefs.GetInt("VipType",3))
        {
            case 3:
                coinNum.text = "X 100";
                hintNum.text = "X 1";
                break;
            case 7:
                Debug.Log("是否是拎一个包"+ GameAddSet.instance.GetIsWeekPack());
                if (GameAddSet.instance.GetIsWeekPack())
                {
                    coinNum.text = "X 300";
                    hintNum.text = "X 2";
                }
                else
                {
                    coinNum.text = "X 150";
                    hintNum.text = "X 1";
                }
                break;
            case 30:
                coinNum.text = "X 180";
                hintNum.text = "X 1";
                break;
            default:
                break;
        }
        if (PlayerPrefs.HasKey("VipType"))
        {
            // CanGetVipDailyAward decides which of the two buttons is visible, and the buttons are
            // always set to opposite states.
            get.gameObject.SetActive(CoinData.Instance.CanGetVipDailyAward);
            alreadyGet.gameObject.SetActive(!CoinData.Instance.CanGetVipDailyAward);
        }
        else
        {
            get.gameObject.SetActive(true);
            alreadyGet.gameObject.SetActive(false);
        }
    }
    private void Update()
    {
        
    }

    public void GetAward()
    {
        if (!PlayerPrefs.HasKey("VipType"))
        {
            CoinData.Instance.PayType = 3;
            SoundManger.Instance.PlaySound("Button");
            FadeManager.Instance.JumpScene("Pay", 0.5f);
            Close();
            return;
        }
        // No fallback is needed here because the key exists, and an unknown value grants nothing
        // but still records the claim time below.
        switch (PlayerPrefs.GetInt("VipType"))
        {
            case 3:
                CoinData.Instance.hintNum++;
                CoinData.Instance.currentCoinNum += 100;
                coinEffect.PlayEffect();
                break;
            case 7:
                if (GameAddSet.instance.GetIsWeekPack())
                {
                    CoinData.Instance.hintNum += 2;
                    CoinData.Instance.currentCoinNum += 300;
                    coinEffect.PlayEffect();
                }
                else
                {
                    CoinData.Instance.hintNum++;
                    CoinData.Instance.currentCoinNum += 150;
                    coinEffect.PlayEffect();
                }
                    break;
            case 30:
                CoinData.Instance.hintNum ++;
                CoinData.Instance.currentCoinNum += 180;
                coinEffect.PlayEffect();
                break;
            default:
                break;
        }

        // The claim time is recorded even when the switch grants nothing, and the buttons then
        // switch to the claimed state.
        CoinData.Instance.LastGetAwardTime = DateTime.Now;
        get.gameObject.SetActive(false);
        alreadyGet.gameObject.SetActive(true);
    }

    public void Close()
    {
        panel.SetActive(false);
    }
}
