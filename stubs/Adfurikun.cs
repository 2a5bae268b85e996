/*
 * Stand-ins for the video-ad SDK's two utilities (no ad network here, and not the SDK's code).
 * Playing shows no video: it prints that one was played and reports back as the SDK does, by
 * SendMessage of an ArrayList {status, bundle key, group key} to the source object: START, then
 * after a second FINISH and CLOSE.
 */
using System.Collections;
using UnityEngine;

public class AdfurikunMovieUtility : MonoBehaviour
{
    public enum ADF_MovieStatus { READY, START, FINISH, FAILED, CLOSE }

    private GameObject srcObject;

    protected void SetSource(GameObject obj) { srcObject = obj; }

    protected IEnumerator Play(string callback)
    {
        Report(callback, ADF_MovieStatus.START);
        Debug.Log("Video ad played (stand-in): " + callback);
        yield return new WaitForSeconds(1f);
        Report(callback, ADF_MovieStatus.FINISH);
        Report(callback, ADF_MovieStatus.CLOSE);
    }

    private void Report(string callback, ADF_MovieStatus status)
    {
        srcObject.SendMessage(callback, new ArrayList { (int)status, "stand-in", "stand-in" });
    }
}

public class AdfurikunMovieRewardUtility : AdfurikunMovieUtility
{
    public void setMovieRewardSrcObject(GameObject obj) { SetSource(obj); }
    public bool isPreparedMovieReward() { return true; }
    public void playMovieReward() { StartCoroutine(Play("MovieRewardCallback")); }
}

public class AdfurikunMovieInterstitialUtility : AdfurikunMovieUtility
{
    public void setMovieInterstitialSrcObject(GameObject obj) { SetSource(obj); }
    public bool isPreparedMovieInterstitial() { return true; }
    public void playMovieInterstitial() { StartCoroutine(Play("MovieInterstitialCallback")); }
}
