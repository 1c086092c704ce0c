/*
 * Awake hides the tip at zero alpha and scale; ShowTip tweens both to full over 0.5 s, and Close
 * snaps them back instantly.
 */
using DG.Tweening;
using UnityEngine;

public class DDTip : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        GetComponent<CanvasGroup>().alpha = 0;
        transform.localScale = Vector3.zero;
    }

    public void ShowTip()
    {
        GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        transform.DOScale(Vector3.one, 0.5f);
    }

    public void Close()
    {
        transform.localScale = Vector3.zero;
        GetComponent<CanvasGroup>().alpha = 0;
    }
}
