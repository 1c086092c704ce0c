using UnityEngine;

public class WaterFactory : MonoBehaviour
{
    // Completed levels, counted by FinishManager to space out its ads.
    public static int checkTime;
}
