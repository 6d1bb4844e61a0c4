/*
 * Activates the one level object that matches the saved level and deactivates the rest, or in
 * testing mode turns on only the TestLevel object.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject[] Levels;
    public bool isTesting;
    public int TestLevel;
    int levelNo;
    void Start()
    {
        // Levels cycle in blocks of 20: level 21 maps to index 0 and level 40 to index 19, since a
        // remainder of 0 becomes 20.
        levelNo = Preferences.Instance.Level % 20;
        if ( levelNo == 0 )
        {
            levelNo = 20;
        }
        
        Debug.Log("Level No" + Preferences.Instance.Level);
        print(".........Levels LEngth "+Levels.Length);
        // TestLevel is 1-based, and the other level objects keep their scene state.
        if (isTesting)
        {
            Levels[TestLevel - 1].SetActive(true);
            
        }
        else
        {
                for (int i = 0; i < Levels.Length; i++)
                {
                    if (i == levelNo - 1)
                        Levels[i].SetActive(true);
                    else
                        Levels[i].SetActive(false);
                }
            
        }
    }


}
