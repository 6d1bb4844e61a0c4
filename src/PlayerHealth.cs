/*
 * Tracks the player's health, drains it each frame and shows it in a fill image; other scripts
 * reach it through the static instance set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{

    public Image healthImg;
    public float totalHealth;
    public float currentHealth;
    public static PlayerHealth instance;
    public bool isOver;
    void Start()
    {
        instance = this;
        currentHealth = totalHealth;
    }

    void Update()
    {
            // Drains 0.5 units per second even after isOver and without a floor; this drain never
            // calls GameOver, only DamageHealth does.
            currentHealth -= (0.5f) * Time.deltaTime;
        healthImg.fillAmount = currentHealth / totalHealth;
    }

    public void DamageHealth( float damage)
    {
        if (!isOver)
        {
            currentHealth -= damage;
            if (currentHealth <= 0)
            {
                GameManager.instance.GameOver();
            }
        }
        
    }

    /// <summary>
    /// Example: totalHealth 100 and health 90 plus 14 gives 104, clamped to 100.
    /// </summary>
    public void ReviveHealth(float healthInc)
    {
        currentHealth += healthInc;
        if(currentHealth > totalHealth)
        {
            currentHealth = totalHealth;
        }
    }

  
}
