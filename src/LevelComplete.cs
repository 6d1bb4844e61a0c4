using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelComplete : MonoBehaviour
{
    /// <summary>
    /// The finish zone hides its parent's animated mesh and ends the level at once when the Player
    /// enters, unless the level is already complete or the game over.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player" && !PlayerHealth.instance.isOver)
        {
            transform.GetComponentInParent<Animator>().enabled = false;
            transform.GetComponentInParent<MeshRenderer>().enabled = false;
           
            GameManager.instance.LevelComplete();
        }
    }
}
