/*
 * Checks a typed redeem code and grants one of six gifts (coins, hints, or a pencil unlock plus
 * coins), each at most once per device. ExchangeGift accepts only 10-character input. It picks the
 * gift by the first five characters, parses the rest with IntParse, and requires the number to
 * fall in that gift's range. Each gift's claimed flag lives in PlayerPrefs behind a static bool
 * property, so it outlasts the scene and the session. A successful grant writes the tip, adds the
 * reward, sets the flag, and then calls ShowExtraAd.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Duihuanma : MonoBehaviour
{
    public Button GiftPanelBackBtn, ConfirmBtn;
    public InputField Input;
    public Text TipText;
    public GameObject panel;

    public StartView startView;

    void Start()
    {
    }

    /// <summary>
    /// The flag is stored as bool text under a key equal to the property name, and a missing key
    /// reads as false. Boolean.Parse accepts only "True" or "False" in any case, which is what
    /// value.ToString() writes. Any other stored text makes it throw. The gift flags below follow
    /// the same pattern.
    /// </summary>
    public static bool HasGive_200_CoinGift
    {
        get
        {
            return Boolean.Parse(PlayerPrefs.GetString("HasGive_200_CoinGift", Boolean.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("HasGive_200_CoinGift", value.ToString());
            Debug.Log("HasGive_200_CoinGift");
        }
    }

    public static bool HasGive_300_CoinGift
    {
        get
        {
            return Boolean.Parse(PlayerPrefs.GetString("HasGive_300_CoinGift", Boolean.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("HasGive_300_CoinGift", value.ToString());
            Debug.Log("HasGive_300_CoinGift");
        }
    }

    public static bool HasGive_4_HintGift
    {
        get
        {
            return Boolean.Parse(PlayerPrefs.GetString("HasGive_4_HintGift", Boolean.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("HasGive_4_HintGift", value.ToString());
            Debug.Log("HasGive_4_HintGift");
        }
    }

    public static bool HasGive_500_CoinGift
    {
        get
        {
            return Boolean.Parse(PlayerPrefs.GetString("HasGive_500_CoinGift", Boolean.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("HasGive_500_CoinGift", value.ToString());
            Debug.Log("HasGive_500_CoinGift");
        }
    }

    public static bool HasGive_1_HintGift
    {
        get
        {
            return Boolean.Parse(PlayerPrefs.GetString("HasGive_1_HintGift", Boolean.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("HasGive_1_HintGift", value.ToString());
            Debug.Log("HasGive_1_HintGift");
        }
    }

    public static bool HasGive_12_PencilGift
    {
        get
        {
            return Boolean.Parse(PlayerPrefs.GetString("HasGive_12_PencilGift", Boolean.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("HasGive_12_PencilGift", value.ToString());
        }
    }
    public static bool HasGive_11_PencilGift
    {
        get
        {
            return Boolean.Parse(PlayerPrefs.GetString("HasGive_11_PencilGift", Boolean.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("HasGive_11_PencilGift", value.ToString());
        }
    }

    /// <summary>
    /// Null or empty input returns defaultValue. Otherwise the text is trimmed and parsed, and
    /// anything int.TryParse rejects also gives defaultValue. In ExchangeGift, "00042" gives 42,
    /// and "-0042" gives -42, which then fails the range check.
    /// </summary>
    public static int IntParse(string value, int defaultValue = 0)
    {
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }

        value = value.Trim();
        int result;

        if (int.TryParse(value, out result))
        {
            return result;
        }

        return defaultValue;
    }

    /// <summary>
    /// When true, Cancel clears it and leaves for the Start scene instead of only hiding the panel.
    /// </summary>
    public bool isGet;
    public void Show()
    {
        panel.SetActive(true);
        // Clears any tip left from an earlier attempt each time the panel opens.
        TipText.text = string.Empty;
    }

    public void Cancel()
    {
        panel.SetActive(false);
        if (isGet)
        {
            isGet = false;
            FadeManager.Instance.JumpScene("Start", 0.5f);
        }
        TJAds.ShowNormal();
    }

    public void ExchangeGift()
    {
        Debug.Log("输入的值是：" + Input.text);
        string text;
        int codeNumber = 0;

        var input = Input.text;
        // This check must come first, because the length check below would also reject empty text
        // but show the wrong-code tip.
        if (string.IsNullOrEmpty(Input.text))
        {
            TipText.text = "请输入兑换码";
            return;
        }
        // Input is not trimmed, so it must be exactly five prefix characters plus five number
        // characters, with no surrounding spaces.
        if (input.Length != 10)
        {
            TipText.text = "输入兑换码错误";
            return;
        }
        else
        {
            // The six prefixes differ within their five characters, so at most one branch matches
            // and the order of checks does not change the result. Ranges are 1–8000 for ASBYX and
            // CSBYX, 1–5000 for DSBYX, and 1–10000 for the others.
            if (input.StartsWith("ASBYX"))
            {
                // Replace removes every occurrence, not only the leading one. "ASBYX00042" leaves
                // "00042" and gives 42, while "ASBYXASBYX" leaves an empty string, so IntParse
                // returns 0 and the range check fails.
                text = input.Replace("ASBYX", string.Empty);
                codeNumber = IntParse(text, 0);

                // A number outside the range sets no tip, so TipText keeps its previous text; the
                // same holds under every prefix below.
                if (codeNumber >= 1 && codeNumber <= 8000)
                {
                    // The flag belongs to the gift, not the code. Once any code with this prefix
                    // is accepted, every other code with the same prefix takes this branch on this
                    // device.
                    if (HasGive_200_CoinGift)
                    {
                        TipText.text = "您已兑换过此礼包";
                    }
                    else
                    {
                        TipText.text = "200金币兑换成功";
                        CoinData.Instance.currentCoinNum += 200;
                        HasGive_200_CoinGift = true;
                        ShowExtraAd();
                    }
                }
            }
            else if (input.StartsWith("BSBYX"))
            {
                text = input.Replace("BSBYX", string.Empty);
                codeNumber = IntParse(text, 0);

                if (codeNumber >= 1 && codeNumber <= 10000)
                {
                    if (HasGive_300_CoinGift)
                    {
                        TipText.text = "您已兑换过此礼包";

                    }
                    else
                    {
                        TipText.text = "300金币兑换成功";
                        CoinData.Instance.currentCoinNum += 300;
                        HasGive_300_CoinGift = true;
                        ShowExtraAd();
                    }
                }
            }
            else if (input.StartsWith("CSBYX"))
            {
                text = input.Replace("CSBYX", string.Empty);
                codeNumber = IntParse(text, 0);

                if (codeNumber >= 1 && codeNumber <= 8000)
                {
                    if (HasGive_4_HintGift)
                    {
                        TipText.text = "您已兑换过此礼包";
                    }
                    else
                    {
                        TipText.text = "4个提示兑换成功";
                        CoinData.Instance.hintNum += 4;
                        HasGive_4_HintGift = true;
                        ShowExtraAd();
                    }
                }
            }
            else if (input.StartsWith("ASDSB"))
            {
                text = input.Replace("ASDSB", string.Empty);
                codeNumber = IntParse(text, 0);

                if (codeNumber >= 1 && codeNumber <= 10000)
                {
                    if (HasGive_12_PencilGift)
                    {
                        TipText.text = "您已兑换过此礼包";

                    }
                    else
                    {
                        TipText.text = "铅笔皮肤，300金币兑换成功";
                        // Both pencil gifts unlock a ShopPencel entry (12 here, 11 under BSDSB)
                        // and also add 300 coins, each guarded by its own flag.
                        ShopPencel.Unlock(12);
                        CoinData.Instance.currentCoinNum += 300;
                        HasGive_12_PencilGift = true;
                        ShowExtraAd();
                    }
                }
            }
            else if (input.StartsWith("BSDSB"))
            {
                text = input.Replace("BSDSB", string.Empty);
                codeNumber = IntParse(text, 0);

                if (codeNumber >= 1 && codeNumber <= 10000)
                {
                    if (HasGive_11_PencilGift)
                    {
                        TipText.text = "您已兑换过此礼包";

                    }
                    else
                    {
                        TipText.text = "铅笔皮肤，300金币兑换成功";
                        ShopPencel.Unlock(11);
                        CoinData.Instance.currentCoinNum += 300;
                        HasGive_11_PencilGift = true;
                        ShowExtraAd();
                    }
                }
            }


            else if (input.StartsWith("DSBYX"))
            {
                text = input.Replace("DSBYX", string.Empty);
                codeNumber = IntParse(text, 0);

                if (codeNumber >= 1 && codeNumber <= 5000)
                {
                    if (HasGive_500_CoinGift)
                    {
                        TipText.text = "您已兑换过此礼包";

                    }
                    else
                    {
                        TipText.text = "500金币兑换成功";
                        CoinData.Instance.currentCoinNum += 500;
                        HasGive_500_CoinGift = true;
                        ShowExtraAd();
                    }
                }
            }

            else
            {
                // Only an unknown prefix reaches this branch, and it shows the same tip as a wrong
                // length.
                TipText.text = "输入兑换码错误";
            }
        }
    }

    /// <summary>
    /// The same constants feed both CdOver and SetTimer, so the check and the restart always use
    /// the same timer key.
    /// </summary>
    public const int REDEEM_CD = 10;
    public const string REDEEM_KEY = "Redeem";
    /// <summary>
    /// Shows an ad after a successful redeem unless one was shown for the "Redeem" key in the last
    /// 10 seconds. Once the ad is shown, the timer for the key is restarted.
    /// </summary>
    void ShowExtraAd()
    {
        if (!Singleton<AdsTimeManager>.instance.CdOver(REDEEM_KEY, REDEEM_CD))
        {
            // Returning here leaves the timer untouched, so redeeming again inside the window does
            // not push the next ad further out.
            return;
        }
        TJAds.Param param = new TJAds.Param();
        TJAds.ShowNormal(param);
        Singleton<AdsTimeManager>.instance.SetTimer(REDEEM_KEY);
    }
}
