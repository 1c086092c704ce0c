/*
 * Drives the level-complete screen. Start shows the level number and launches ShowStar, a
 * coroutine that reveals the earned stars, the complete banner, an occasional lucky button and
 * then the action buttons on a fixed timeline. Static counters decide when the lucky button
 * appears and when TJAds.ShowNormal runs. The remaining methods are button and Escape handlers
 * that play the button sound, send a TJGA event and change scene, with level advancing capped at
 * 450.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinishManager : MonoBehaviour
{
    public Text levelText;
    public Transform[] stars;
    public Transform[] starEffects1;
    public Transform[] starEffects2;
    public Transform completeSprite;
    public CanvasGroup completeSpriteCanvasGroup;
    public Transform nextButton;
    public Transform buttons;
    public GameObject luckyButton;

    public static int countToShowLuckRoll;

    void Start()
    {
        levelText.text = "关 卡  " + LevelData.Instance.currentShowLevel;
        StartCoroutine(ShowStar());

        // At level 450 and above, the next button is greyed out and its Button component disabled,
        // matching the cap in NextLevel. ShowStar still reveals the button later.
        if (LevelData.Instance.currentShowLevel >= 450)
        {
            nextButton.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
            nextButton.GetComponent<Button>().enabled = false;
        }
    }

    IEnumerator ShowStar()
    {
        yield return new WaitForSeconds(0.5f);
        // currentStarNum must not exceed the length of stars or of either effect array. Each star
        // waits 0.3s, pops from 1.5x to 2x over 0.2s, and then settles to 1x over 0.3s. The loop
        // does not wait for the tweens, so the animations of consecutive stars overlap.
        for (int i = 0; i < LevelData.Instance.currentStarNum; i++)
        {
            yield return new WaitForSeconds(0.3f);
            stars[i].gameObject.SetActive(true);
            stars[i].localScale = Vector3.one * 1.5f;
            // A for-loop variable is shared across iterations and the callback runs later, so
            // without this copy every callback would read the final i and index out of range.
            int index = i;
            stars[i].DOScale(Vector3.one * 2f, 0.2f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                starEffects1[index].gameObject.SetActive(true);
                starEffects2[index].gameObject.SetActive(true);
                SoundManger.Instance.PlaySound("Star");
                stars[index].DOScale(Vector3.one, 0.3f).SetEase(Ease.OutSine).OnComplete(() =>
                {
                });

            });
        }

        yield return new WaitForSeconds(0.5f);
        completeSprite.gameObject.SetActive(true);
        completeSprite.localScale = Vector3.one * 3f;
        completeSpriteCanvasGroup.alpha = 0;
        completeSprite.DOScale(1f, 0.4f).SetEase(Ease.InCirc);
        DOTween.To(() => completeSpriteCanvasGroup.alpha, x => completeSpriteCanvasGroup.alpha = x, 1, 0.4f).SetEase(Ease.InCirc);
        yield return new WaitForSeconds(0.4f);
        SoundManger.Instance.PlaySound("CompletePage");

        countToShowLuckRoll++;
        // The counter is static and kept only in memory, so it survives scene loads but restarts
        // with the app. The 4th, 8th, 12th and later finishes in a run reach this branch.
        if (countToShowLuckRoll % 4 == 0)
        {
            yield return new WaitForSeconds(0.3f);
            if (TJApp.channel == "huawei")
            {
                if (GameAddSet.instance.GetIsWeekPack())
                {
                    luckyButton.SetActive(false);
                }
                else
                {
                    luckyButton.SetActive(TJCfg.adOpen);
                }
            }
            else
            {
                luckyButton.SetActive(TJCfg.adOpen);
            }

            // The pop and wobble run even when the button was just hidden. One wobble cycle is
            // 0.05 + 4 × 0.1 + 0.05 = 0.5s of rotation plus a 1.2s pause, repeated forever by
            // SetLoops(-1).
            luckyButton.transform.localScale = Vector3.one * 0.5f;
            luckyButton.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                Sequence sequence = DOTween.Sequence();
                sequence.Append(luckyButton.transform.DORotate(new Vector3(0, 0, 8), 0.05f).SetEase(Ease.InOutSine));
                sequence.Append(luckyButton.transform.DORotate(new Vector3(0, 0, -8f), 0.1f).SetEase(Ease.InOutSine));
                sequence.Append(luckyButton.transform.DORotate(new Vector3(0, 0, 8), 0.1f).SetEase(Ease.InOutSine));
                sequence.Append(luckyButton.transform.DORotate(new Vector3(0, 0, -8f), 0.1f).SetEase(Ease.InOutSine));
                sequence.Append(luckyButton.transform.DORotate(new Vector3(0, 0, 8), 0.1f).SetEase(Ease.InOutSine));
                sequence.Append(luckyButton.transform.DORotate(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.InOutSine));
                sequence.AppendInterval(1.2f);
                sequence.SetLoops(-1);
            });
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.4f);
        nextButton.gameObject.SetActive(true);
        nextButton.localScale = Vector3.zero;
        nextButton.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.3f);
        buttons.gameObject.SetActive(true);
        buttons.localScale = new Vector3(1, 0, 1);
        buttons.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        WaterFactory.checkTime++;
        // The extra increment after an ad shifts the rhythm. Counting only the increments made
        // here, checkTime 3 shows an ad and becomes 4, then 6 shows one and becomes 7, then 9 does
        // the same. After the first ad, an ad plays every second finish.
        if (WaterFactory.checkTime % 3 == 0)
        {
            TJAds.Param p = new TJAds.Param();
            TJAds.ShowNormal(p);
            WaterFactory.checkTime++;
        }


        RateManager.Instance.AddLevelCount();
        RateManager.Instance.CheckShowRate();
    }

    public void LevelSelect()
    {
        SoundManger.Instance.PlaySound("Button");
        SceneManager.LoadScene("Level");
    }

    /// <summary>
    /// Unlike countToShowLuckRoll, this counter is stored in PlayerPrefs and persists across
    /// sessions.
    /// </summary>
    public static int countToShowLuckRoll_huawei
    {
        get
        {
            return PlayerPrefs.GetInt("countToShowLuckRoll_huawei", 0);
        }
        set
        {
            PlayerPrefs.SetInt("countToShowLuckRoll_huawei", value);
        }
    }

    bool isBackHome = false;
    /// <summary>
    /// isBackHome makes repeated Escape presses call Home only once for this screen.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isBackHome)
            {
                isBackHome = true;
                Home();
            }
        }
    }

    public void Home()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Start", 0.5f);
        TJGA.Event("end_home");
    }

    public void Restart()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Game", 0.5f);
        TJGA.Event("end_restart");
    }

    public void Shop()
    {
        SoundManger.Instance.PlaySound("Button");
        FadeManager.Instance.JumpScene("Shop", 0.5f);
        TJGA.Event("end_shop");
    }

    public void NextLevel()
    {
        // At the cap, currentLevel stays unchanged while the Game scene still loads.
        if (LevelData.Instance.currentShowLevel < 450)
        {
            LevelData.Instance.currentLevel++;
        }

        SoundManger.Instance.PlaySound("Button");

        FadeManager.Instance.JumpScene("Game", 0.5f);

        TJGA.Event("end_next");
    }
}
