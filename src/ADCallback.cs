/// <summary>
/// Receives a rewarded video's outcome from ADManager. index is the ad index passed to showVideo.
/// </summary>
public interface ADCallback
{
    void onVideoComplete(int index);
    void onVideoFailed(int index);
    void onVideoClose(int index);
    void onVideoShow(int index);
}
