/*
 * Plays sounds by clip name through one AudioSource: each clip carrying that name plays, and an
 * unknown name plays nothing.
 */
using UnityEngine;

public class SoundManger : MonoBehaviour
{
    public static SoundManger Instance;
    public AudioSource source;
    public AudioClip[] clips;

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySound(string clipName)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == clipName)
            {
                source.PlayOneShot(clip);
            }
        }
    }
}
