/*
 * Loads the target scene in the background while a fill image tweens toward the load progress, and
 * lets the scene activate only once the image is full.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public Image fillImag;
    AsyncOperation async;

    public string sceneToLoad = "GamePlay";

    void Start()
    {
        Time.timeScale = 1;
        async = SceneManager.LoadSceneAsync(sceneToLoad);
        // While activation is held back, Unity reports progress up to 0.9 and no further, which is
        // why _Loading treats 0.9 as done.
        async.allowSceneActivation = false;
        _Loading();
    }

    public void _Loading()
    {
        if(async.progress >=0.9f)
        {
            fillImag.DOFillAmount(1, 1).OnComplete(() => {

                async.allowSceneActivation = true;
            }).WaitForCompletion();
            
        }
        else
        {
            // Each round tweens for 1 s and waits 0.5 s before checking progress again.
            fillImag.DOFillAmount(async.progress, 1).OnComplete(()=>
            {
                Invoke("_Loading", 0.5f);
            }).WaitForCompletion();
        }
    }
}
