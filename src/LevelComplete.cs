using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelComplete : MonoBehaviour
{
    /// <summary>
    /// The finish zone hides its parent's animated mesh and ends the level at once when the Player
    /// enters.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            transform.GetComponentInParent<Animator>().enabled = false;
            transform.GetComponentInParent<MeshRenderer>().enabled = false;
           
            GameManager.instance.LevelComplete();
        }
    }
}
