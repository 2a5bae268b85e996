/*
 * Loads the saved game in Start and then switches to the GameMain scene immediately. A coroutine
 * provides an alternative path that fades the logo in and out over 2 s each before loading the
 * same scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashManger : MonoBehaviour {

    public GameObject logo;

    private GameData gameData;

    // Use this for initialization
    void Awake() {

    }


	// Use this for initialization
	void Start () {

        //データロードを行う
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        // The GameData object must be found by tag at this point. The scene is loaded directly
        // after Load returns.
        gameData.Load();

        //ゲーム画面に移動する
        SceneManager.LoadScene("GameMain");

    }

    
    /// <summary>
    /// Fades the logo in over 2 s and waits, then fades it out over 2 s and waits, then loads
    /// GameMain. Each wait matches its tween time, so the fades do not overlap.
    /// </summary>
    IEnumerator ViewLogoSplash()
    {
        //タイトルロゴを出現させる
        Hashtable logoHash = new Hashtable();
        logoHash.Add("from", 0f);
        logoHash.Add("to", 1f);
        logoHash.Add("time", 2f);
        // iTween calls SplashLogo by name on this object with each interpolated value.
        logoHash.Add("onupdate", "SplashLogo");
        logoHash.Add("easetype", iTween.EaseType.linear);
        iTween.ValueTo(this.gameObject, logoHash);

        yield return new WaitForSeconds(2f);

        //タイトルロゴを消す
        logoHash = new Hashtable();
        logoHash.Add("from", 1f);
        logoHash.Add("to", 0f);
        logoHash.Add("time", 2f);
        logoHash.Add("onupdate", "SplashLogo");
        logoHash.Add("easetype", iTween.EaseType.linear);
        iTween.ValueTo(this.gameObject, logoHash);

        yield return new WaitForSeconds(2f);

        //ゲーム画面に移動する
        SceneManager.LoadScene("GameMain");

    }

    private void SplashLogo(float value)
    {
        // The tween value is used as alpha on a white tint.
        logo.GetComponent<Image>().color = new Color(1, 1, 1, value);
    }



}
