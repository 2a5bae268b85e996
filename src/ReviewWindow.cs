/*
 * Places this popup under PopupPlace as soon as it exists. It records in GameData that the review
 * prompt was shown, and offers a store link or a close button.
 */
using UnityEngine;

public class ReviewWindow : MonoBehaviour {

	// 全体の初期化
	void Awake () {
        //ポップアップゾーンに出現させる
        this.transform.SetParent(GameObject.Find("PopupPlace").transform, false);


        //二度と出現しないフラグを立てる
        GameData gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        // The flag is set as soon as the window is created, whichever button is pressed
        // afterwards.
        gameData.reviewFlg = true;
	}

    public void OnClickReview()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // Opens the app's store page, then closes the popup.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.clickerapp");

        Destroy(this.gameObject);

    }

    public void OnClickClose()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        Destroy(this.gameObject);

    }


}
