/*
 * On every Player entry, activates each object in enableGO and deactivates each in disableGO,
 * first clearing the isActive flag of any MapMarker on an object being hidden.
 */
using UnityEngine;

public class OnTrigger_GO_OnOff : MonoBehaviour
{
    public GameObject[] enableGO;
    public GameObject[] disableGO;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            foreach (var item in enableGO)
            {
                item.SetActive(true);
            }
            foreach (var item in disableGO)
            {
                if (item.GetComponent<MapMarker>())
                    item.GetComponent<MapMarker>().isActive = false;
                item.SetActive(false);
            }
        }
    }

    
}
