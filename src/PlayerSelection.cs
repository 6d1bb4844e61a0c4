/*
 * PressPlayer ignores its argument and only swaps the player-selection dialog for the loading
 * object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerSelection : MonoBehaviour
{
    public GameObject dailPlayerSelection;
    public GameObject loading;

    
    public void PressPlayer(int levelNo)
    {
        dailPlayerSelection.SetActive(false);
        loading.SetActive(true);
        
    }


}
