using UnityEngine;

/// <summary>
/// The start screen. A membership that has run out is ended when it opens.
/// </summary>
public class StartView : MonoBehaviour
{
    void Start()
    {
        // CheckVipOver needs the StartTime that only a member has saved.
        if (PlayerPrefs.HasKey("VipType"))
        {
            GameAddSet.instance.CheckVipOver();
        }
    }
}
