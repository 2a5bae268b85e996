/*
 * Plays music, sound effects and voices through AudioSources added to its own GameObject: one
 * looping source for music and 16 each for effects and voices. The Instance getter finds the
 * component lazily and caches it. Update copies the shared SoundVolume mute flag and levels onto
 * every source each frame, so volume changes apply on the next frame. Each Play method does
 * nothing when the PlayerPrefs sound flag is not 1 or the clip index is out of range.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SoundManager : MonoBehaviour {

	public enum ENUM_BGM {
		MAIN,
	}

	public enum ENUM_SE {
		BUTTON,
	}

	public enum ENUM_VOICE {
	}

	/// <summary>
	/// Cached by the Instance getter after the first scene search.
	/// </summary>
	protected static SoundManager instance; //インスタンス

	//AudioSource
	AudioSource BGMsource;
	AudioSource[] SEsources = new AudioSource[16];
	AudioSource[] VoiceSources = new AudioSource[16];
	
	//音声（保有分）
	public AudioClip[] BGM;
	public AudioClip[] SE;
	public AudioClip[] Voice;

	GameData gameData;
	
	//音声全体のボリュームを保管するクラス
	public SoundVolume volume = new SoundVolume();
	
	
	/// <summary>
	/// Searches the scene only while the cache is null. If no SoundManager exists, it logs an error
	/// and returns null, so a chained call like Instance.PlaySE then throws.
	/// </summary>
	public static SoundManager  Instance{
		get{ 
			if(instance == null){
				instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
				if(instance == null){
					Debug.LogError("SoundManager Instance Error");
				}
			}
			return instance;
		}
	}
	
	void Awake(){
		GameObject[] objs = GameObject.FindGameObjectsWithTag("SoundManager");
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

		// With more than one SoundManager-tagged object, this one is destroyed; otherwise it
		// persists across scene loads. Destroy takes effect at the end of the frame, so the source
		// setup below still runs.
		if(objs.Length>1){
			Destroy(this.gameObject);
		}else{
			DontDestroyOnLoad(this.gameObject);
		}
		
		BGMsource = this.gameObject.AddComponent<AudioSource>();
		BGMsource.loop = true;
		
		for (int i = 0; i < SEsources.Length; i++) {
			SEsources [i] = this.gameObject.AddComponent<AudioSource>();
		}
		
		for (int i = 0; i < VoiceSources.Length; i++) {
			VoiceSources [i] = this.gameObject.AddComponent<AudioSource>();
		}
	}
	
	void Update() {
		BGMsource.mute = volume.Mute;
		foreach(AudioSource source in SEsources){
			source.mute = volume.Mute;
		}
		foreach(AudioSource source in VoiceSources){
			source.mute = volume.Mute;
		}
		
		BGMsource.volume = volume.BGM;
		foreach(AudioSource source in SEsources){
			source.volume = volume.SE;
		}
		foreach(AudioSource source in VoiceSources){
			source.volume = volume.Voice;
		}
	}
	
	/*
	 * BGM
	 */
	public void PlayBGM (ENUM_BGM bgmNo, bool loopFlg = true) {
		int bgmNoInt = (int)bgmNo;
		
		// The default of 1 means sound is on while the key has never been saved.
		if (PlayerPrefs.GetInt (Constant.SOUND_FLG_NAME, 1) == 1) {
			//indexの値が音声数オーバーしていないかチェック
			if (0 > bgmNoInt || BGM.Length <= bgmNoInt) {
				return;
			}
			
			//ループ管理
			BGMsource.loop = loopFlg;
			
			// Stopping first makes the clip restart from the beginning even if the same clip is
			// already playing.
			BGMsource.Stop ();											//再生中なら止める
			BGMsource.clip = BGM [bgmNoInt];//	ソース差し替え
			BGMsource.Play ();											//再生する
		}
	}
	
	public void StopBGM () {
		BGMsource.Stop ();
		BGMsource.clip = null;
	}
	
	/*
	 * SE
	 */
	public void PlaySE (ENUM_SE seNo) {
		int seNoInt = (int)seNo;

		if (PlayerPrefs.GetInt (Constant.SOUND_FLG_NAME, 1) == 1) {
			//indexの値が音声数オーバーしていないかチェック
			if (0 > seNoInt || SE.Length <= seNoInt) {
				return;
			}
			
			//再生中でないAudioSourceに対して設定・再生する
			foreach (AudioSource source in SEsources) {
				if (source.isPlaying == false) {
					source.clip = SE [seNoInt];//	ソース差し替え
					source.Play ();							//再生
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Stops every effect source and clears its clip. Voice and music sources are untouched.
	/// </summary>
	public void StopSE () {
		foreach (AudioSource source in SEsources) {
			source.Stop ();
			source.clip = null;
		}
	}
	
	/*
	 * ボイス
	 */
	public void PlayVoice (ENUM_VOICE voiceNo) {
		int voiceNoInt = (int)voiceNo;

		if (PlayerPrefs.GetInt (Constant.SOUND_FLG_NAME, 1) == 1) {
			//indexの値が音声数オーバーしていないかチェック
			if (0 > voiceNoInt || Voice.Length <= voiceNoInt) {
				return;
			}
			
			//再生中でないAudioSourceに対して設定・再生する
			foreach (AudioSource source in VoiceSources) {
				if (source.isPlaying == false) {
					source.clip = Voice [voiceNoInt];//	ソース差し替え
					source.Play ();							//再生
					return;
				}
			}
		}
	}
	
	public void StopVoice () {
		foreach (AudioSource source in VoiceSources) {
			source.Stop ();
			source.clip = null;
		}
	}
}
