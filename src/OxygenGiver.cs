/*
 * One-time pickup: the Player's entry restores 14 health, capped by ReviveHealth, plays the oxygen
 * sound and hides the pickup.
 */
using UnityEngine;

public class OxygenGiver : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerHealth.instance.ReviveHealth(14);
            Sound_Manager.instance.Play_Sound(Sound_Manager.instance.pickOxygen);
            gameObject.SetActive(false);
        }
    }
}
