/*
 * Handles the settings panel. It stores the sound on/off flag in PlayerPrefs and starts or stops
 * the BGM to match. It swaps the speaker icon, opens the credit window and opens external links,
 * logging them to analytics when an instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================
    public Sprite[] soundSprite;
    public Image soundImg;
    public GameObject creditWindow;


	// 全体の初期化処理
	void Start () {
        //現在の音のフラグをチェックして音が鳴っているかの画像変更する
        if (PlayerPrefs.GetInt(Constant.SOUND_FLG_NAME,1) == 1) {
            // A missing key counts as 1, meaning sound on. Sprite 0 shows sound on and sprite 1
            // shows sound off.
            soundImg.sprite = soundSprite[0];
        } else
        {
            soundImg.sprite = soundSprite[1];
        }
	}

    /// <summary>
    /// サウンドボタンを押した時の処理
    /// </summary>
    public void SoundBtn()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // Toggles the stored flag between 1 and 0 and stops the BGM or starts the looping main BGM
        // to match.
        if (PlayerPrefs.GetInt(Constant.SOUND_FLG_NAME, 1) == 1)
        {
            PlayerPrefs.SetInt(Constant.SOUND_FLG_NAME, 0);
            SoundManager.Instance.StopBGM();
            soundImg.sprite = soundSprite[1];
        } else
        {
            PlayerPrefs.SetInt(Constant.SOUND_FLG_NAME, 1);
            SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.MAIN,true);
            soundImg.sprite = soundSprite[0];
        }
        // Writes PlayerPrefs to disk immediately instead of waiting for the application to exit.
        PlayerPrefs.Save();
    }


    /// <summary>
    /// 設定を閉じる処理
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// クレジットを表示させる処理
    /// </summary>
    public void Credit()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // The credit window is parented under PopupPlace, keeping its local layout.
        Instantiate(creditWindow,GameObject.Find("PopupPlace").transform,false);
    }

    /// <summary>
    /// レビュー用のボタンを押したときの処理
    /// </summary>
    public void OnClickReview()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // The analytics call happens only when the GoogleAnalytics instance exists. The store page
        // opens either way.
        if(GoogleAnalytics.instance)
        GoogleAnalytics.instance.LogScreen("レビュー");

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clickerapp");

    }

    /// <summary>
    /// 弊社アプリへのリンク
    /// </summary>
    public void HalcyonApp()
    {
        if (GoogleAnalytics.instance)
            GoogleAnalytics.instance.LogScreen("他の社畜アプリ");

        // Opens the external page after the same optional analytics log.
        Application.OpenURL("http://apps.example/");
    }


}
