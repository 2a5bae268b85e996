/*
 * Runs the in-game clock and the menu buttons, and builds the screenshot share. Each button plays
 * the button sound and logs a screen name when GoogleAnalytics is present. It then either slides
 * the item panel into view or creates a popup under popupPlace.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    public GameObject itemObj;
    public Text syatikuTime;
    public GameObject replayStoryPref;
    public Transform popupPlace;
    public GameObject syatikuSpritPref;
    public GameObject settingsPref;

    /// <summary>
    /// Clock hour, starting at 9.
    /// </summary>
    public float syatikuTimeCount = 9;
    private float syatikuTimeCountSec;
    private GameData gameData;
    private GameManager gameManager;
    // Use this for initialization
    void Start () {
        gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData> ();
        gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
    }
    void Update(){
        // The clock stands still during the story and the boss introduction.
        if (gameManager.gameStat == GameManager.GAME_STAT.STORY || gameManager.gameStat == GameManager.GAME_STAT.SYACHO_TUTO) {
            return;
        }
        // The minute part advances 30 per real second, so one clock hour passes every 2 seconds
        // and a full day of 24 hours in about 48 seconds.
        syatikuTimeCountSec += Time.deltaTime*30f;
        if (syatikuTimeCountSec >= 60) {
            syatikuTimeCountSec = 0;
            syatikuTimeCount += 1;
            if (syatikuTimeCount >= 24) {
                syatikuTimeCount = 0;
            }
        }
        // Shown as hour:minute, with the fractional minute dropped.
        syatikuTime.text = syatikuTimeCount.ToString ("00") + ":" + ((int)syatikuTimeCountSec).ToString ("00");
    }
	public void OpenItem(){
        if (GoogleAnalytics.instance) {
            GoogleAnalytics.instance.LogScreen ("業務");
        }
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
        Hashtable hash = new Hashtable ();
        hash.Add ("y", 0f);
        hash.Add ("time", 1f);
        hash.Add ("isLocal", true);
        // Slides the item panel to local y 0 over one second.
        iTween.MoveTo (itemObj, hash);
    }
    public void OpenReplayStory(){
        if (GoogleAnalytics.instance) {
            GoogleAnalytics.instance.LogScreen ("リプレイ");
        }
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
        // The popup is created under popupPlace, keeping its local layout because
        // worldPositionStays is false.
        Instantiate (replayStoryPref,popupPlace,false);
    }
    public void OpenSyatikuSprit(){
        if (GoogleAnalytics.instance) {
            GoogleAnalytics.instance.LogScreen ("魂");
        }
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
        Instantiate (syatikuSpritPref,popupPlace,false);
    }
    public void OpenSettings(){
        if (GoogleAnalytics.instance) {
            GoogleAnalytics.instance.LogScreen ("設定");
        }
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
        Instantiate (settingsPref,popupPlace, false);
    }
    public void Tweet(){
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
        StartCoroutine (ShareProcess ());
    }

    IEnumerator ShareProcess(){
        if (GoogleAnalytics.instance) {
            GoogleAnalytics.instance.LogScreen ("Tweet");
        }
        string msg = string.Empty;
        string path = string.Empty;
        string url = string.Empty;

        // Needs an object tagged "Item" with an ItemManager to supply the start of the message.
        msg += GameObject.FindGameObjectWithTag ("Item").GetComponent<ItemManager> ().GetTweetMsg();
        msg += "\n\n game.example/share";
        msg += "\n\n #俺が社畜になるわけがない";
        Application.CaptureScreenshot ("image.png");

        // Waits half a second so the screenshot can be written before its path under
        // persistentDataPath is passed on.
        yield return new WaitForSeconds(0.5f);

        path = Application.persistentDataPath + "/image.png";

        url = string.Empty;
        // The URL is left empty because the link is already in the message text.
        SocialConnector.SocialConnector.Share (msg, url, path);
    }
}
