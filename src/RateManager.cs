using UnityEngine;

public class RateManager : MonoBehaviour
{
    public static RateManager Instance;
    public GameObject panel;

    private void Awake()
    {
        Instance = this;
    }

    public void AddLevelCount()
    {
        PlayerPrefs.SetInt("LevelCount", PlayerPrefs.GetInt("LevelCount", 0) + 1);
    }

    // The rate panel shows once, when the fifth level is completed.
    public void CheckShowRate()
    {
        if (PlayerPrefs.GetInt("LevelCount", 0) == 5)
        {
            panel.SetActive(true);
        }
    }
}
