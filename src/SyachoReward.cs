/*
 * Shows a boss-visit reward worth ten times the rounded-up per-second income (with its bonus) and
 * pays it out when claimed. Start needs the GameData and TapManager objects by tag; Reward hides
 * the boss, credits points, raises the gauge and then destroys this popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SyachoReward : MonoBehaviour {
    public Text syatikuPTxt;
    private GameData gameData;
    private TapManager tapManager;
    private double rewardSyatikuP;

    // Use this for initialization
    void Start () {
        gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData> ();
        tapManager = GameObject.FindGameObjectWithTag ("Tap").GetComponent<TapManager> ();
        // Example: autoSyatikuPoint 3.2 and autoSyatikuPBonus 1.5 give 4.8, rounded up to 5, so
        // the reward is 50P; the value is fixed here and not recomputed if bonuses change later.
        rewardSyatikuP = System.Math.Ceiling(gameData.autoSyatikuPoint * tapManager.autoSyatikuPBonus) * 10;
        SetRewardText ();
    }

    private void SetRewardText(){
        syatikuPTxt.text = Common.ConvSyatikuP (rewardSyatikuP)+"P";
    }

    public void Reward(){
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
        if (GameObject.FindGameObjectWithTag ("Syacho")) {
            GameObject.FindGameObjectWithTag ("Syacho").GetComponent<SyachoManager> ().HideSyacho ();
        }
        // The reward counts toward both the spendable and the lifetime totals, and each claim adds
        // one to syatikuSprit.
        gameData.syatikuPoint += rewardSyatikuP;
        gameData.totalSyatikuPoint += rewardSyatikuP;
        gameData.syatikuSprit++;
        // During the triple-points phase the gauge and its slider are left alone so that
        // TapManager can keep draining it.
        if (!tapManager.syatikuGageMaxFlg) {
            gameData.syatikuGage += 10;
            // The slider is found by object name and must exist, or this line throws before the popup
            // is destroyed.
            GameObject.Find ("SyatikuGage").GetComponent<Slider> ().value = gameData.syatikuGage;
        }
        gameData.Save();
        tapManager.SetText ();
        Destroy (this.gameObject);
    }
}
