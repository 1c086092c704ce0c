/*
 * Keeps a single GameAddSet alive across scenes and tracks the VIP period in PlayerPrefs. The
 * start time is saved as a string, and the end is the start plus VipType days. Once that end has
 * passed, CheckVipOver clears the VIP keys, resets WeekPack and turns freeAd off.
 */
using System;
using UnityEngine;

public class GameAddSet : MonoBehaviour{
    public static int gameCount;
    public static GameAddSet instance = null;

    private DateTime startTime;

    private void Awake()
    {
        // A second copy, for example one created when the scene reloads, destroys itself so that
        // instance keeps pointing at the first.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public DateTime OverTime {
        get
        {
            return StartTime.AddDays(PlayerPrefs.GetInt("VipType"));
        }
    }

    public DateTime StartTime {
        get
        {
            return Convert.ToDateTime(PlayerPrefs.GetString("StartTime"));
        }
        set
        {
            startTime = value;
            PlayerPrefs.SetString("StartTime",startTime.ToString());
        }
    }


    public void CheckVipOver()
    {
        if (DateTime.Now > OverTime )
        {
            PlayerPrefs.DeleteKey("VipType");
            PlayerPrefs.DeleteKey("LastGetAwardTime");
            PlayerPrefs.DeleteKey("StartTime");
            PlayerPrefs.DeleteKey("RemainDays");
            PlayerPrefs.SetString("WeekPack", false.ToString());
            TJAds.freeAd = false;
        }
    }

    public bool GetIsWeekPack()
    {
        if (PlayerPrefs.GetString("WeekPack") == "True")
        {
            return true;
        }
        return false;
    }              
}
