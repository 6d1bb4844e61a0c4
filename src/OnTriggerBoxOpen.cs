/*
 * Opens a box when the Player first enters and shows the key 0.1 s later; disabling its own
 * BoxCollider keeps it from firing again.
 */
using UnityEngine;

public class OnTriggerBoxOpen : MonoBehaviour
{
    public GameObject box, key;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            box.GetComponent<Animator>().Play("open_");
            GetComponent<BoxCollider>().enabled = false;
            Invoke("ActiveKey", 0.1f);
        }
    }

    void ActiveKey()
    {
        key.SetActive(true);
    }
}
