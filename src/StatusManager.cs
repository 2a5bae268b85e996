/*
 * Refreshes the status panel once per second from GameData. It adds one minute of play time every
 * 60 s and saves it. The displayed tap and per-second values include the soul bonuses. Those
 * bonuses are summed as percentages from the bonus arrays on each refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusManager : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================
    public Text totalSyatikuP;
    public Text syatikuP;
    public Text autoSyatikuP;
    public Text tapSyatikuP;
    public Text tapCount;
    public Text playTime;
    public Text splitNum;
    public Text splitCount;

    // ===========================
    // プライベート変数
    // ===========================
    private float UPDATE_TIME = 1f;
    /// <summary>
    /// Play time is counted in whole minutes.
    /// </summary>
    private float PLAYTIME_COUNT_TIME = 60f;

    private GameData gameData;

    //ステータスを更新するタイマー
    private float updateTimer;

    //遊んでいる時間をカウントするタイマー
    private float playTimeTimer;

    //計算した際の獲得社畜P
    private double calcTapSyatikuP;

    //計算した際の獲得社畜Pオート
    private double calcAutoSyatikuP;

    //バステや効き目を考慮したボーナス
    private double tapSyatikuPBonus;
    private double autoSyatikuPBonus = 1;

	// 全体の初期化処理
	void Start () {
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

        SetStatusData();
	}
	
	// 毎フレームのUpdate処理
	void Update () {

        updateTimer += Time.deltaTime;
        // The timer is reset to 0, so any overshoot past 1 s is dropped.
        if (updateTimer >= UPDATE_TIME) {
            updateTimer = 0;
            SetStatusData();
        }

        //60秒ごとに遊び時間を更新する
        playTimeTimer += Time.deltaTime;
        if (playTimeTimer >= PLAYTIME_COUNT_TIME) {
            playTimeTimer = 0;

            //ゲームをプレイした時間を＋する
            gameData.playTime++;
            SetStatusData();

            //遊び時間を保存しておく
            gameData.Save();
        }
	}


    /// <summary>
    /// ステータスにデータをセットする処理
    /// </summary>
    private void SetStatusData()
    {
        //スプリット社畜収集Pの計算する
        double tapSprit = 0;
        double autoSprit = 0;

        // Both bonuses are rebuilt from scratch on every call.
        tapSyatikuPBonus = 0;
        autoSyatikuPBonus = 0;

        //スプリットの社畜効果
        for (int i = 0; i < gameData.spritBonusTap.Length; i++) {
            tapSprit += gameData.spritBonusTap[i];
        }
        // The tap bonus is the summed percentage as a fraction, with no base of 1: 10% gives 0.1.
        tapSyatikuPBonus += (tapSprit / 100);
       

        for (int i = 0; i < gameData.spritBonusSyatikuPSec.Length; i++)
        {
            autoSprit += gameData.spritBonusSyatikuPSec[i];
        }

        // The auto bonus includes a base of 1: 50% gives 1.5.
        autoSyatikuPBonus = 1f + (autoSprit / 100);


        //タップ単価計算(タップで直接得られる量）
        //アイテムがひとつも購入されていなかったらタップで稼ぐ社畜Pは０
        if (gameData.tapSyatikuPoint >= 1)
        {
            // Each soul adds 1 to the tap value, but only while the base tap value is at least 1.
            calcTapSyatikuP = gameData.tapSyatikuPoint + gameData.syatikuSprit;
        }
        else
        {
            calcTapSyatikuP = 0;
        }

        //収集力を足した後の値を出す。
        if (tapSyatikuPBonus != 0) {
            // Part of the boosted auto rate is added to each tap. For example, with auto 200, auto
            // bonus 1.5, tap bonus 0.1, base tap 1 and 5 souls: 1 + 5 + ceil(200 × 1.5 × 0.1) =
            // 36.
            calcTapSyatikuP += System.Math.Ceiling(gameData.autoSyatikuPoint * autoSyatikuPBonus * tapSyatikuPBonus);
        }


        //オート単価計算(オートで入ってくる量＋補正後）
        calcAutoSyatikuP = System.Math.Ceiling(gameData.autoSyatikuPoint * autoSyatikuPBonus);


        totalSyatikuP.text = Common.ConvSyatikuP(gameData.totalSyatikuPoint) + " P";
        syatikuP.text = Common.ConvSyatikuP(gameData.syatikuPoint) + " P";
        // The shown auto rate is ceil(auto × bonus), for example ceil(200 × 1.5) = 300.
        autoSyatikuP.text = Common.ConvSyatikuP(calcAutoSyatikuP) + " P";
        tapSyatikuP.text = Common.ConvSyatikuP(calcTapSyatikuP) + " P";
        tapCount.text = gameData.tapCount.ToString("#,0") + "回";

        playTime.text = gameData.playTime.ToString("#,0") + "分";
        splitNum.text = gameData.syatikuSprit.ToString("#,0") + "個";
        splitCount.text = gameData.splitCount.ToString("#,0") + "回";
    }
}
