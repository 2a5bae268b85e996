/*
 * Registers this GameObject as the receiver of AdfurikunMovieInterstitialUtility status callbacks
 * and plays an interstitial only when one is already prepared. Of the reported statuses, only
 * CLOSE acts, forcing portrait orientation.
 */
using UnityEngine;
using System.Collections;

public class MovieInterstitialManager : MonoBehaviour
{
	private AdfurikunMovieInterstitialUtility adfuriInste;

	// Use this for initialization
	void Start ()
	{
		InitInterstitial ();
	}

	public void InitInterstitial ()
	{
		// Needs an active object with exactly this name in the scene; otherwise GetComponent is
		// called on null and throws.
		adfuriInste = GameObject.Find ("AdfurikunMovieInterstitialUtility").GetComponent<AdfurikunMovieInterstitialUtility> ();
		adfuriInste.setMovieInterstitialSrcObject (this.gameObject);
	}

	/**
	 * 広告のステータス
	 * 	ADF_MovieStatus.READY : 成功（広告の配信準備完了）
	 * 	ADF_MovieStatus.START : 広告の配信スタート
	 * 	ADF_MovieStatus.FINISH : 広告の配信完了
	 * 	ADF_MovieStatus.FAILED : 広告の配信失敗
	 * 	ADF_MovieStatus.CLOSE : 広告を閉じた
	 * 
	 ****************************************************/
	// adfuri
	public void MovieInterstitialCallback (ArrayList vars)
	{
		// バンドル、グループなどから渡せる引数はすべてArrayListに格納されます。.
		int status = (int)vars [0];
		// The casts require vars to hold an int status at index 0 and strings at 1 and 2; any
		// other layout throws InvalidCastException.
		string bundleKey = (string)vars [1];
		string groupKey = (string)vars [2];

		AdfurikunMovieInterstitialUtility.ADF_MovieStatus adfStatus = (AdfurikunMovieInterstitialUtility.ADF_MovieStatus)status;

		switch (adfStatus) {
		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.READY:

			break;

		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.START:

			break;

		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FINISH:

			break;

		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FAILED:
			
			break;

		case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.CLOSE:

			Screen.orientation = ScreenOrientation.Portrait;
			break;
		}
	}

	public void ShowInterstitial ()
	{
		// When no ad is ready the call does nothing and does not retry, unlike the polling in
		// MovieRewardManager.
		if (adfuriInste.isPreparedMovieInterstitial ()) {
			adfuriInste.playMovieInterstitial ();
		}
	}
}
