/*
 * Plays a rewarded video through AdfurikunMovieRewardUtility. PlayVideo starts a coroutine that
 * polls every half second until an ad is prepared, then mutes SoundManager and plays it. Status
 * arrives in MovieRewardCallback; on CLOSE, AddReward restores portrait autorotation, unmutes
 * sound, and calls Reward on the SyachoMovieReward object. The reward follows CLOSE regardless of
 * whether FINISH was reported.
 */
using UnityEngine;
using System.Collections;

public class MovieRewardManager : MonoBehaviour {

	private AdfurikunMovieRewardUtility adfuriUtil;

	// Use this for initialization
	void Start () {
		InitializeAdfuri ();
	}

	void InitializeAdfuri(){
		adfuriUtil = GameObject.Find ("AdfurikunMovieRewardUtility").GetComponent<AdfurikunMovieRewardUtility>();
		// Registration happens in Start, so status callbacks reach this object only after Start
		// has run.
		adfuriUtil.setMovieRewardSrcObject(gameObject);
	}

	/**
	 * mainメソッド
	 * 広告が再生可能か確認して再生していいか確認します
	 ****************************************************/
	public void PlayVideo(){
		// Each call starts its own coroutine, so repeated calls each play a video once an ad is
		// ready.
		StartCoroutine (PlayAdfuriVideo ());
	}
	
	IEnumerator PlayAdfuriVideo (){
		Debug.Log ("PlayAdfuriVideo");
		
		//広告が準備完了ならtrueが帰ってくる
		while (adfuriUtil.isPreparedMovieReward() ==    false) {
			yield return new WaitForSeconds (0.5f);
		}
		
		//画面に広告を呼び出すメソッド
		SoundManager.Instance.volume.Mute = true;
		// AddReward is the only place here that clears the mute set just before this call.
		adfuriUtil.playMovieReward ();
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
	void MovieRewardCallback (ArrayList vars)
	{
		// バンドル、グループなどから渡せる引数はすべてArrayListに格納されます
		int status = (int)vars [0];
		// The same layout rule applies: an int at index 0 and strings at 1 and 2, otherwise the
		// cast throws.
		string bundleKey = (string)vars [1];
		string groupKey = (string)vars [2];
		
		Debug.Log(groupKey);

		AdfurikunMovieRewardUtility.ADF_MovieStatus adfStatus = (AdfurikunMovieRewardUtility.ADF_MovieStatus)status;

		switch (adfStatus) {

		case AdfurikunMovieRewardUtility.ADF_MovieStatus.READY:
			Debug.Log ("準備完了");
			break;

		case AdfurikunMovieRewardUtility.ADF_MovieStatus.START:
			Debug.Log ("再生開始");
			break;

		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISH:
			Debug.Log ("再生完了");
			break;

		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FAILED:
			Debug.Log ("再生失敗");

			break;

		case AdfurikunMovieRewardUtility.ADF_MovieStatus.CLOSE:
			Debug.Log ("動画を閉じた");
			AddReward ();
			break;
		}
	}

	void AddReward () {
		// Allows portrait and upside-down portrait only.
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = true;
		
		SoundManager.Instance.volume.Mute = false;

		// Looked up by name when the video closes, so that object must be active in the scene at
		// that moment.
		GameObject.Find ("SyachoMovieReward").GetComponent<SyachoMovieReward>().Reward();
		
	}

}
