using UnityEngine;

public class LevelCompleteOnTrigger : MonoBehaviour
{
    public float waitForLC;
    /// <summary>
    /// Ends the level waitForLC seconds after the Player enters. Each entry schedules another call,
    /// which does nothing once the level is complete or the game over.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            Invoke("Level_Completed", waitForLC);
        }
    }

    public void Level_Completed()
    {
        if (PlayerHealth.instance.isOver)
            return;
        GameManager.instance.FadeScreen();
        GameManager.instance.LevelComplete();
    }
}
