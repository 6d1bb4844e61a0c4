/*
 * Places the player at a spawn point and sets the mission text for the saved level in Awake,
 * before any Start runs. Spawn points repeat every 10 levels and mission statements every 20, with
 * a remainder of 0 mapped to the last entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class Set_Player : MonoBehaviour
{
    public GameObject player;
    public Transform[] playerPos;
    int playerNo, positionNo;
    GameObject currentPlayer;

    public Text missionTxt;
    public string[] missionsStatment;
    int levelNo;
    private void Awake()
    {
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        levelNo = Preferences.Instance.Level % 20;

        if (levelNo == 0)
        {
            levelNo = 20;
        }

        currentPlayer = player;

        // Example: level 15 uses spawn index 4 and mission index 14; level 20 uses spawn index 9
        // and mission index 19.
        positionNo = Preferences.Instance.Level % 10;
        if (positionNo == 0)
        {
            positionNo = 10;
        }
        currentPlayer.transform.position = playerPos[ positionNo - 1].position;
        currentPlayer.transform.rotation = playerPos[ positionNo - 1].rotation;

        currentPlayer.SetActive(true);

        missionTxt.text = missionsStatment[levelNo-1];
    }

}
