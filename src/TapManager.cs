/*
 * Works out the points earned per tap and per second and shows them as floating labels. It also
 * fills the tap gauge and runs the triple-points phase. Start reads GameData and calls CalcBonus,
 * and Update drains the gauge during that phase and pays the automatic income once a second.
 * TapProc handles a single tap. Each payout adds to both the spendable and lifetime totals,
 * refreshes the text and saves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TapManager : MonoBehaviour {
    public Text syatikuPTxt;
    public Transform pointPlace;
    public GameObject pointObj;
    public GameObject pointObj_auto;
    public Slider syatikuGageObj;
    public Image fillImg;
    public Sprite fillNormal;
    public Sprite fillFever;

    private GameData gameData;
    private GameManager gameManager;
    private double tapSyatikuP;
    private double autoSyatikuP;

    private int tapCount;
    public bool syatikuGageMaxFlg;
    private float syatikuGageTime;
    private float autoSyatikuPTimer;
    private float autoSyatikuPTime = 1;
    /// <summary>
    /// Local-space ranges under pointPlace where automatic-income labels appear at random.
    /// </summary>
    private float[] autoSyatikuPX = {-200,170};
    private float[] autoSyatikuPY = {90,280};
    /// <summary>
    /// Fraction of the boosted per-second income that is added to every tap; zero turns the extra
    /// off.
    /// </summary>
    public double tapSyatikuPBonus;
    public double autoSyatikuPBonus = 1;
	// Use this for initialization
	void Start () {
        gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData> ();
        gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
        syatikuPTxt.text = Common.ConvSyatikuP (gameData.syatikuPoint);
        syatikuGageObj.value = gameData.syatikuGage;
        CalcBonus ();
	}
    void Update(){
        // During the story nothing drains and no automatic income is paid.
        if (gameManager.gameStat == GameManager.GAME_STAT.STORY) {
            return;
        }
        if (syatikuGageMaxFlg) {
            syatikuGageTime += Time.deltaTime;
            // The drain runs in steps of about 0.1 s at 10 units per second, so a full gauge of
            // 100 lasts about ten seconds.
            if (syatikuGageTime >= 0.1) {
                syatikuGageObj.value -= syatikuGageTime * 10;
                syatikuGageTime = 0;
            }
            if (syatikuGageObj.value == 0) {
                fillImg.sprite = fillNormal;
                gameData.syatikuGage = 0;
                syatikuGageMaxFlg = false;
                tapSyatikuP = gameData.tapSyatikuPoint;
            }
        }

        // The timer only advances while there is automatic income, so no "+0" labels appear.
        if (gameData.autoSyatikuPoint != 0) {
            autoSyatikuPTimer += Time.deltaTime;
        }
        if (autoSyatikuPTimer >= autoSyatikuPTime) {
            autoSyatikuPTimer = 0;
            AutoPointProc ();
        }
    }
    public void TapProc(){
        // Example: tapSyatikuPoint 5 with syatikuSprit 2 gives 7 per tap; a base below 1 gives 0
        // before any bonus.
        if (gameData.tapSyatikuPoint >= 1) {
            tapSyatikuP = gameData.tapSyatikuPoint + gameData.syatikuSprit;
        } else {
            tapSyatikuP = 0;
        }

        if (tapSyatikuPBonus != 0) {
            // Example: autoSyatikuPoint 10, autoSyatikuPBonus 1.2 and tapSyatikuPBonus 0.05 give
            // 0.6, rounded up to 1 extra point.
            tapSyatikuP += System.Math.Ceiling(gameData.autoSyatikuPoint * autoSyatikuPBonus * tapSyatikuPBonus);
        }

        if (syatikuGageMaxFlg) {
            // Triples the value and rounds it to a whole number through the "F0" format, so 7
            // becomes 21.
            tapSyatikuP = double.Parse((tapSyatikuP*3).ToString("F0"));
        }
        GameObject pointObj_ins = Instantiate (pointObj, pointPlace, false);
        // The label appears at the pointer's screen position converted to world space, with z set
        // to 0.
        pointObj_ins.transform.position = new Vector3 (Camera.main.ScreenToWorldPoint (Input.mousePosition).x,Camera.main.ScreenToWorldPoint (Input.mousePosition).y,0);
        pointObj_ins.GetComponent<PointObj>().SetPoint (Common.ConvSyatikuP(tapSyatikuP));
        gameData.syatikuPoint += tapSyatikuP;
        SetText ();

        if (!syatikuGageMaxFlg) {
            tapCount++;
            // Every sixth tap outside the phase adds 1 to the gauge, so going from 0 to 100 takes
            // 600 taps.
            if (tapCount >= 6) {
                tapCount = 0;
                gameData.syatikuGage++;
                syatikuGageObj.value = gameData.syatikuGage;
                // The triple-points phase starts only when the slider value reaches exactly 100.
                if (syatikuGageObj.value == 100) {
                    fillImg.sprite = fillFever;
                    syatikuGageMaxFlg = true;
                }
            }
        }
        gameData.tapCount++;

        gameData.totalSyatikuPoint += tapSyatikuP;
        gameData.Save ();
    }
    private void AutoPointProc(){
        // Example: income 7 with a 1.1 bonus gives 7.7, rounded up to 8, or 24 during the
        // triple-points phase.
        autoSyatikuP = System.Math.Ceiling (gameData.autoSyatikuPoint*autoSyatikuPBonus);
        if (syatikuGageMaxFlg) {
            autoSyatikuP = double.Parse((autoSyatikuP*3).ToString("F0"));
        }
        GameObject pointObj_ins = Instantiate (pointObj_auto, pointPlace, false);
        pointObj_ins.transform.localPosition = new Vector3 (Random.Range(autoSyatikuPX[0],autoSyatikuPX[1]),Random.Range(autoSyatikuPY[0],autoSyatikuPY[1]),0);
        pointObj_ins.GetComponent<PointObj>().SetPoint (Common.ConvSyatikuP(autoSyatikuP));
        gameData.syatikuPoint += autoSyatikuP;
        SetText ();
        gameData.totalSyatikuPoint += autoSyatikuP;
        gameData.Save ();
    }

    /// <summary>
    /// Over one second, slides this panel to local x 480 and brings homeObj to local x 0.
    /// </summary>
    public void MoveHome(GameObject homeObj){
        Hashtable hash = new Hashtable ();
        hash.Add ("x", 480f);
        hash.Add ("time", 1f);
        hash.Add ("isLocal", true);
        iTween.MoveTo (this.gameObject, hash);
        Hashtable hash_home = new Hashtable ();
        hash_home.Add ("x", 0f);
        hash_home.Add ("time", 1f);
        hash_home.Add ("isLocal", true);
        iTween.MoveTo (homeObj, hash_home);
    }

    public void SetText(){
        syatikuPTxt.text = Common.ConvSyatikuP (gameData.syatikuPoint);
    }
    /// <summary>
    /// Both bonuses are reset first so that repeated calls do not pile up. Example: spritBonusTap
    /// {5, 10} gives a tap bonus of 0.15, and spritBonusSyatikuPSec {20} gives a per-second
    /// multiplier of 1.2.
    /// </summary>
    public void CalcBonus(){
        double bonus_temp = 0;
        double syatikuPersec = 0;
        tapSyatikuPBonus = 0;
        autoSyatikuPBonus = 1;

        for (int i = 0; i < gameData.spritBonusTap.Length; i++) {
            bonus_temp += gameData.spritBonusTap [i];
        }
        tapSyatikuPBonus += (bonus_temp / 100);

        for (int i = 0; i < gameData.spritBonusSyatikuPSec.Length; i++) {
            syatikuPersec += gameData.spritBonusSyatikuPSec [i];
        }

        autoSyatikuPBonus += (syatikuPersec / 100);
    }
}
