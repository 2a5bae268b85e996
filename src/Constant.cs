/*
 * Holds shared constants: the save-data key, the PlayerPrefs key for the sound flag that
 * SoundManager reads, language index values, and share and review links.
 */
using UnityEngine;

public class Constant : MonoBehaviour {

	public const string SAVE_DATA_STR = "SyatiClicker";
	public const string SOUND_FLG_NAME = "syatiku_clicker_sound_flg";
	
	public const int LOCALIZE_JA = 0;
	public const int LOCALIZE_EN = 1;

	public const string TWEET_URL = "app.example/syaticlicker";
	public const string REVIE_URL = "https://play.google.com/store/apps/details?id=com.example.syaticlicker";

}
