using System.Collections;
using UnityEngine;

public class CoinEffect : MonoBehaviour
{
    // The effect lasts 0.8 s, the time BuyCoin waits before crediting the coins.
    public void PlayEffect()
    {
        gameObject.SetActive(true);
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(0.8f);
        gameObject.SetActive(false);
    }
}
