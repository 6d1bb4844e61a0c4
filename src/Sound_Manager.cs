/*
 * Plays one-shot clips on its AudioSource for other scripts through a static instance set in
 * Start.
 */
using UnityEngine;

public class Sound_Manager : MonoBehaviour
{
    public AudioClip pickOxygen;
    public static Sound_Manager instance;

    private void Start()
    {
        instance = this;
    }

    public void Play_Sound(AudioClip aud)
    {
        GetComponent<AudioSource>().PlayOneShot(aud);
    }
}
