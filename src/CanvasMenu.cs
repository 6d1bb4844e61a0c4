using UnityEngine;

/// <summary>
/// The main menu canvas. Plays the click clip for the menu's buttons through its AudioSource.
/// </summary>
public class CanvasMenu : MonoBehaviour
{
    public static CanvasMenu instance;
    public AudioClip btnClick;

    private void Awake()
    {
        instance = this;
    }

    public void BtnSound()
    {
        GetComponent<AudioSource>().PlayOneShot(btnClick);
    }
}
