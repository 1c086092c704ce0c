/*
 * Fades a CanvasGroup mask to opaque over the given time, then loads the scene; Instance is the
 * last FadeManager awoken, so each scene's own copy takes over.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeManager : MonoBehaviour
{
    public static FadeManager Instance;
    public CanvasGroup mask;

    private void Awake()
    {
        Instance = this;
    }

    // Fades the mask in over time seconds, then loads the scene.
    public void JumpScene(string scene, float time)
    {
        StartCoroutine(Jump(scene, time));
    }

    IEnumerator Jump(string scene, float time)
    {
        mask.DOFade(1, time);
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(scene);
    }
}
