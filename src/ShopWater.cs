/*
 * Saves water id as unlocked, storing 1 under WaterUnlocked plus id.
 */
using UnityEngine;

public class ShopWater : MonoBehaviour
{
    public static void FreeUnlock(int id)
    {
        PlayerPrefs.SetInt("WaterUnlocked" + id, 1);
    }
}
