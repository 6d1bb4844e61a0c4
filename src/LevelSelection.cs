/*
 * Builds the level-select grid from saved progress and lets locked levels be opened by watching a
 * video through ADManager. Start draws each button as open or locked; PressLevel either loads a
 * level or stores its number and asks for a video. The ADCallback methods then react to the
 * outcome, and onVideoComplete writes the per-level unlock key and redraws that button as open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour, ADCallback
{

    public GameObject dailLevelSelection;
    public Button[] Levels;



    void Start()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            // Child 3 is hidden on every button when ggtype is 0, and on every open button
            // otherwise.
            if (ADManager._instance.ggtype == 0)
            {
                Levels[i].transform.GetChild(3).gameObject.SetActive(false);
            }
            // i is 0-based while UnlockLevel counts levels, so UnlockLevel 3 opens indices 0 to 3,
            // that is levels 1 to 4; a "levelN" key of 1 opens level N on its own.
            if (i <= Preferences.Instance.UnlockLevel || (PlayerPrefs.GetInt("level" + (i + 1)) == 1))
            {
                 Levels[i].transform.GetChild(3).gameObject.SetActive(false);
                print("unlock  false" + i);
                Levels[i].transform.Find("_lock").gameObject.SetActive(false);
                Levels[i].transform.Find("Text").GetComponent<Text>().text = "关卡\n" + (i + 1);
                Levels[i].transform.Find("Text1").GetComponent<Text>().text = "关卡\n" + (i + 1);
            }
            else
            {
                Levels[i].transform.Find("_lock").gameObject.SetActive(true);
                Levels[i].transform.Find("Text").gameObject.SetActive(false);
                Levels[i].transform.Find("Text1").gameObject.SetActive(false);
            }
        }
    }
    int levelNum;
    public void PressLevel(int levelNo)
    {
        // Only the per-level key is checked here, not UnlockLevel, and level 1 always loads. With
        // ggtype 0 a locked level only records levelNum.
        if (PlayerPrefs.GetInt("level" + levelNo) == 0 && levelNo != 1)
        {
            levelNum = levelNo;
            if (ADManager._instance.ggtype != 0)
            {
                ADManager._instance.showVideo(this, 0);
            }
            print(levelNo);
        }
        else
        {
            
            print("==============");
            // Setting Level saves it before the Loading scene is loaded.
            Preferences.Instance.Level = levelNo;
            SceneManager.LoadScene("Loading");
            CanvasMenu.instance.BtnSound();
        }
    }

    /// <summary>
    /// levelNum is 1-based, so its button is at index levelNum - 1; the text objects are re-enabled
    /// because Start hid them for locked buttons.
    /// </summary>
    public void onVideoComplete(int i)
    {
        PlayerPrefs.SetInt("level" + levelNum, 1);
        Levels[levelNum - 1].transform.GetChild(3).gameObject.SetActive(false);
        Levels[levelNum - 1].transform.Find("_lock").gameObject.SetActive(false);
        Levels[levelNum - 1].transform.Find("Text").gameObject.SetActive(true);
        Levels[levelNum - 1].transform.Find("Text1").gameObject.SetActive(true);
        Levels[levelNum - 1].transform.Find("Text").GetComponent<Text>().text = "关卡\n" + levelNum;
        Levels[levelNum - 1].transform.Find("Text1").GetComponent<Text>().text = "关卡\n" + levelNum;
        ADManager._instance.androidToast("完整观看视频，解锁关卡"); 
    }

    public void onVideoFailed(int i)
    {
        ADManager._instance.androidToast("广告拉取中，请稍后再试");
    }

    public void onVideoClose(int i)
    {
        ADManager._instance.androidToast("未能完整观看视频，无法解锁关卡");
    }

    public void onVideoShow(int i)
    {
        
    }
}
