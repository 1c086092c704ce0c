/*
 * Saves pencil id as unlocked, storing 1 under PencilUnlocked plus id.
 */
using UnityEngine;

public class ShopPencel : MonoBehaviour
{
    public static void Unlock(int id)
    {
        PlayerPrefs.SetInt("PencilUnlocked" + id, 1);
    }
}
