using System;
using UnityEngine;

/// <summary>
/// The player's coins and hints, saved in PlayerPrefs, and the day the member reward was last claimed.
/// </summary>
public class CoinData
{
    public static readonly CoinData Instance = new CoinData();

    // Which offer the Pay scene opens.
    public int PayType;

    public int currentCoinNum
    {
        get { return PlayerPrefs.GetInt("currentCoinNum", 0); }
        set { PlayerPrefs.SetInt("currentCoinNum", value); }
    }

    public int hintNum
    {
        get { return PlayerPrefs.GetInt("hintNum", 0); }
        set { PlayerPrefs.SetInt("hintNum", value); }
    }

    public DateTime LastGetAwardTime
    {
        get { return Convert.ToDateTime(PlayerPrefs.GetString("LastGetAwardTime")); }
        set { PlayerPrefs.SetString("LastGetAwardTime", value.ToString()); }
    }

    // One member reward a day: true when none was claimed yet or the last claim was on an earlier day.
    public bool CanGetVipDailyAward
    {
        get { return !PlayerPrefs.HasKey("LastGetAwardTime") || LastGetAwardTime.Date < DateTime.Now.Date; }
    }
}
