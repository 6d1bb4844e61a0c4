/*
 * Plays the cage's opening animation on the Player's first entry, disables this trigger, and
 * enables the cage's own BoxCollider 1.5 s later.
 */
using UnityEngine;

public class OnTriggerOpenCage : MonoBehaviour
{
    public GameObject cage;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            cage.GetComponent<Animator>().Play("open_");
            GetComponent<BoxCollider>().enabled = false;
            Invoke("ActiveCageBC", 1.5f);
        }
    }

    void ActiveCageBC()
    {
        cage.GetComponent<BoxCollider>().enabled = true;
    }
}
