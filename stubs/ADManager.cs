// Stand-in for the ad service: no ad is shown. Interstitials, banners and toasts are logged, and a rewarded
// video counts as watched to the end. ggtype 0 means ads are off.
using UnityEngine;

public class ADManager : MonoBehaviour
{
    public static ADManager _instance;
    public int ggtype = 1;

    void Awake()
    {
        _instance = this;
    }

    public void showInsert()
    {
        Debug.Log("ad: interstitial");
    }

    public void showBanner()
    {
        Debug.Log("ad: banner");
    }

    public void showVideo(ADCallback callback, int index)
    {
        callback.onVideoShow(index);
        callback.onVideoComplete(index);
    }

    public void androidToast(string text)
    {
        Debug.Log("toast: " + text);
    }
}
