/*
 * Drives the game scripts through Program.Run one command at a time and checks saved values, what
 * Find still sees and the lines the stubs print. That state is static and shared (prefs, clock,
 * object list, console), so the tests run one at a time and each constructor resets it and
 * rebuilds the Start scene. The clock is never reset, so every wait is measured from now.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the scenes that the start builds, the way a player would.</summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Prefs are cleared before the scene loads so its scripts meet a new player; output is
    /// captured only after loading, so the load's own lines are not counted.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        TJIap.paid = false;
        TJApp.channel = "";
        TJAds.freeAd = false;
        CoinData.Instance.PayType = 0;
        // Completion counters live in static fields that a scene reload leaves alone.
        FinishManager.countToShowLuckRoll = 0;
        WaterFactory.checkTime = 0;
        Program.Start();
        Console.SetOut(output);
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    static GameObject Find(string name) { return GameObject.Find(name); }
    static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }
    static string Scene() { return SceneManager.GetActiveScene().name; }
    /// <summary>
    /// Counts the text followed by a line break, so two "ad shown" lines give 2; a longer line
    /// ending in the text counts too.
    /// </summary>
    int Printed(string line) { return output.ToString().Split(line + Environment.NewLine).Length - 1; }

    [Fact]
    public void UnpaidPurchaseFailsAndLeavesTheShopOpen()
    {
        bool? result = null;
        Run("click BuyCoins");
        // The purchase answers unpaid, so this callback should get false while the panel stays up.
        BuyCoin.Instance.action = ok => result = ok;
        // The wait outlasts the 0.8-second coin effect, so any late crediting would show.
        Run("click Item3", "wait 1");
        Assert.Equal(1, Printed("toast: 购买失败"));
        Assert.False(result);
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
        Assert.NotNull(Find("ShopPanel"));
    }

    [Fact]
    public void PaidGiftCreditsOnceAfterTheEffectAndSwapsTheGiftForItem5()
    {
        bool? result = null;
        BuyCoin.Instance.ShowPanel(ok => result = ok);
        TJIap.paid = true;
        // Coins arrive only after the effect: none on the click's frame, all of them once 0.9
        // seconds pass.
        Run("click Item0");
        Assert.True(BuyCoin.Instance.effect.gameObject.activeSelf);
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
        Run("wait 0.9");
        Assert.Equal(600, CoinData.Instance.currentCoinNum);
        Assert.Equal(4, CoinData.Instance.hintNum);
        Assert.Equal(1, PlayerPrefs.GetInt("WaterUnlocked3"));
        Assert.True(result);
        Assert.Null(Find("ShopPanel"));
        // The bought gift's slot is emptied and Item5, built inactive, is now shown.
        Assert.Null(BuyCoin.Instance.items[0]);
        Assert.True(BuyCoin.Instance.items[5].activeSelf);
        // A further wait must not credit the gift twice.
        Run("wait 1");
        Assert.Equal(600, CoinData.Instance.currentCoinNum);

        // Reloading Start without clearing prefs shows the swap is saved, not only held in the
        // objects.
        Program.Start();
        Run("click BuyCoins");
        Assert.Null(Find("Item0"));
        Assert.NotNull(Find("Item5"));
    }

    [Fact]
    public void DailyRewardSendsNonMembersToPay()
    {
        Run("click Daily");
        Assert.Equal("X 100", TextOf("Coins"));
        Assert.Equal("X 1", TextOf("Hints"));
        Assert.Null(Find("AlreadyGot"));
        // A non-member is sent to Pay: PayType 3 is set, the panel closes and the scene changes
        // after a short wait, with no coins given.
        Run("click Get");
        Assert.Equal(3, CoinData.Instance.PayType);
        Assert.Null(Find("DailyPanel"));
        Run("wait 0.6");
        Assert.Equal("Pay", Scene());
        Assert.Equal(0, CoinData.Instance.currentCoinNum);
    }

    [Fact]
    public void DailyRewardGivesAMemberTheTierRewardOnceADay()
    {
        PlayerPrefs.SetInt("VipType", 7);
        GameAddSet.instance.StartTime = DateTime.Now;
        PlayerPrefs.SetString("WeekPack", "True");
        Run("click Daily");
        Assert.Equal("X 300", TextOf("Coins"));
        Assert.Equal("X 2", TextOf("Hints"));
        Run("click Get");
        Assert.Equal(300, CoinData.Instance.currentCoinNum);
        Assert.Equal(2, CoinData.Instance.hintNum);
        Assert.Null(Find("Get"));
        Assert.NotNull(Find("AlreadyGot"));

        // The same day the reward cannot be claimed again: AlreadyGot shows and coins stay at 300.
        Run("click CloseDaily", "click Daily", "click Get");
        Assert.NotNull(Find("AlreadyGot"));
        Assert.Equal(300, CoinData.Instance.currentCoinNum);
    }

    [Fact]
    public void MembershipEndsAfterItsDaysAndNotBefore()
    {
        // A type-3 membership begun four days ago ends when the Start scene starts; one begun now
        // survives.
        PlayerPrefs.SetInt("VipType", 3);
        GameAddSet.instance.StartTime = DateTime.Now.AddDays(-4);
        CoinData.Instance.LastGetAwardTime = DateTime.Now;
        PlayerPrefs.SetString("WeekPack", "True");
        TJAds.freeAd = true;
        Program.Start();
        // StartView checks the membership in Start, which only a frame runs.
        Engine.Frame();
        Assert.Same(Find("GameAddSet").GetComponent<GameAddSet>(), GameAddSet.instance);
        Assert.False(PlayerPrefs.HasKey("VipType"));
        Assert.False(PlayerPrefs.HasKey("StartTime"));
        Assert.False(PlayerPrefs.HasKey("LastGetAwardTime"));
        Assert.False(GameAddSet.instance.GetIsWeekPack());
        Assert.False(TJAds.freeAd);

        PlayerPrefs.SetInt("VipType", 3);
        GameAddSet.instance.StartTime = DateTime.Now;
        TJAds.freeAd = true;
        Program.Start();
        Engine.Frame();
        Assert.True(PlayerPrefs.HasKey("VipType"));
        Assert.True(PlayerPrefs.HasKey("StartTime"));
        Assert.True(TJAds.freeAd);
    }

    [Fact]
    public void TipPopupFadesInAndClosesAtOnce()
    {
        Run("click ShowTip");
        CanvasGroup popup = Find("TipPopup").GetComponent<CanvasGroup>();
        // One frame into the fade the alpha is partway up.
        Assert.InRange(popup.alpha, 0.01f, 0.5f);
        Run("wait 0.5");
        Assert.Equal(1, popup.alpha);
        Assert.Equal(Vector3.one, popup.transform.localScale);
        // Closing hides the popup within the click's own frame, with no fade out.
        Run("click CloseTip");
        Assert.Equal(0, popup.alpha);
        Assert.Equal(Vector3.zero, popup.transform.localScale);
    }

    [Fact]
    public void FinishScreenRevealsStarsBannerAndButtonsThenGoesToTheNextLevel()
    {
        // Level 12 with 3 stars; 0.9 seconds in, only the first star is shown.
        Run("finish 12 3", "wait 0.9");
        Assert.Equal("关 卡  12", TextOf("Level"));
        Assert.NotNull(Find("Star1"));
        Assert.Null(Find("Star2"));
        // After 2.6 more seconds every star, both effects, the banner and the button row are fully
        // shown, and each star played its sound.
        Run("wait 2.6");
        for (int i = 1; i <= 3; i++)
        {
            Assert.Equal(Vector3.one, Find("Star" + i).transform.localScale);
            Assert.NotNull(Find("StarEffectA" + i));
            Assert.NotNull(Find("StarEffectB" + i));
        }
        Assert.Equal(3, Printed("sound: Star"));
        Assert.Equal(1, Find("Complete").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(Vector3.one, Find("Complete").transform.localScale);
        Assert.Equal(Vector3.one, Find("Buttons").transform.localScale);
        Assert.NotNull(Find("Levels"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCount"));

        // Next goes to the Game scene with the level one higher.
        Run("click Next", "wait 0.6");
        Assert.Equal("Game", Scene());
        Assert.Equal(13, LevelData.Instance.currentShowLevel);
    }

    [Fact]
    public void LastLevelGreysNextOut()
    {
        // After level 450 Next is greyed, and clicking it leaves the scene and level as they were.
        Run("finish 450 1", "wait 3", "click Next", "wait 0.6");
        Assert.Equal(0.75f, Find("Next").GetComponent<Image>().color.r);
        Assert.Equal("Finish", Scene());
        Assert.Equal(450, LevelData.Instance.currentShowLevel);
    }

    [Fact]
    public void LuckyShowsEveryFourthCompletionAndAdsFollowCheckTime()
    {
        int[] ads = new int[5];
        // Each completion reloads Finish and waits out its reveal; Lucky shows only on the fourth,
        // and the running ad count in the whole output rises on the third and fifth.
        for (int n = 0; n < 5; n++)
        {
            Run("finish 1 0", "wait 3");
            Assert.Equal(n == 3, Find("Lucky") != null);
            ads[n] = Printed("ad shown");
        }
        Assert.Equal(new[] { 0, 0, 1, 1, 2 }, ads);

        // With channel huawei and WeekPack set, Lucky stays hidden even with the count where it
        // would next show.
        TJApp.channel = "huawei";
        PlayerPrefs.SetString("WeekPack", "True");
        FinishManager.countToShowLuckRoll = 3;
        Run("finish 1 0", "wait 3");
        Assert.Null(Find("Lucky"));
    }

    [Fact]
    public void EscapeGoesHomeOnce()
    {
        // Two Escape presses a frame apart lead home with a single end_home event.
        Run("finish 5 2", "key Escape", "key Escape", "wait 1");
        Assert.Equal("Start", Scene());
        Assert.Equal(1, Printed("event: end_home"));
    }

    [Fact]
    public void RedeemRewardsEachPrefixOnceWithAnAdCooldown()
    {
        // The first A code gives 200 coins and an ad.
        Run("click Redeem", "type Code ASBYX00042", "click Confirm");
        Assert.Equal("200金币兑换成功", TextOf("Tip"));
        Assert.Equal(200, CoinData.Instance.currentCoinNum);
        Assert.Equal(1, Printed("ad shown"));

        // A second code with the same prefix is refused and gives nothing.
        Run("type Code ASBYX00007", "click Confirm");
        Assert.Equal("您已兑换过此礼包", TextOf("Tip"));
        Assert.Equal(200, CoinData.Instance.currentCoinNum);

        // A C code gives 4 hints, but no ad this soon after the last one.
        Run("type Code CSBYX00001", "click Confirm");
        Assert.Equal(4, CoinData.Instance.hintNum);
        Assert.Equal(1, Printed("ad shown"));

        // After 10 seconds a B code gives 300 more coins and the ad shows again.
        Run("wait 10", "type Code BSBYX00001", "click Confirm");
        Assert.Equal(500, CoinData.Instance.currentCoinNum);
        Assert.Equal(2, Printed("ad shown"));
    }

    [Fact]
    public void RedeemRejectsEmptyWrongAndOutOfRangeCodesAndBackShowsAnAd()
    {
        // Confirm with nothing typed, then a nine-character code, then an unknown prefix each set
        // an error tip.
        Run("click Redeem", "click Confirm");
        Assert.Equal("请输入兑换码", TextOf("Tip"));
        Run("type Code ASBYX0004", "click Confirm");
        Assert.Equal("输入兑换码错误", TextOf("Tip"));
        Run("click Redeem", "type Code QQQQQ00001", "click Confirm");
        Assert.Equal("输入兑换码错误", TextOf("Tip"));
        // A known prefix with an out-of-range number sets no tip and gives no coins.
        Run("click Redeem", "type Code DSBYX09999", "click Confirm");
        Assert.Equal("", TextOf("Tip"));
        Assert.Equal(0, CoinData.Instance.currentCoinNum);

        // Back closes the panel and shows an ad.
        Run("click Back");
        Assert.Null(Find("RedeemPanel"));
        Assert.Equal(1, Printed("ad shown"));
    }
}
