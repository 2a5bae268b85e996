/*
 * Drives one purchasable item row. InitItemData stores the item's data row and fetches GameData.
 * SetItemData writes the name, level, price and rates to the UI. BuyCheck runs every frame once
 * the item is initialized and enables or disables the buy button by comparing points with the
 * current price. ButtonDown, ButtonUp and the timers in Update turn a short press into one
 * purchase and a hold of at least 0.5 s into repeated purchases. BuyProc deducts the price, raises
 * the level, handles the story tied to the item on its first purchase, rebuilds the item list
 * through ItemManager and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Item : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================
    public Text itemName;
    public Text itemLv;
    public Text itemMessage;
    public Text buySyatikuPoint;
    public Text syatikuPointPerSec;
    public GameObject totalSyatikuPerSec;
    public GameObject BuyBtn;
    public Sprite enableImg;
    public Sprite disableImg;

    // ===========================
    // プライベート変数
    // ===========================
    private ItemManager itemManager;
    private GameData gameData;
    /// <summary>
    /// Set by InitItemData. Its No indexes gameData.itemLevel, and No + 1 indexes the story flag
    /// arrays.
    /// </summary>
    private ItemData.Param param; //アイテムのデータ

    /// <summary>
    /// Stays false until InitItemData runs, so Update does not call BuyCheck before gameData and
    /// param exist.
    /// </summary>
    private bool initFlg;           //データ作成が終わったか
    private bool longtapFlg;        //長押し中か
    /// <summary>
    /// While true, ButtonUp skips its single purchase. DisableButton also sets it, so its forced
    /// release does not buy.
    /// </summary>
    private bool buyFlg;            //買うフラグ（長押し中に購入したか）
    private bool disableFlg;        //買えないかどうか

    private float longTapTimer;     //長押しを検知するタイマー
    private float buyTimer;         //次の購入を行う時間を測るタイマー

    private const int STORY_NUM = 4;
    private const int STORY_LEVEL = 9;

    //長押し検知の時間（この秒よりも後ならば長押し）
    private const float LONG_TAP_TIME = 0.5f;

    //次の購入を検知する時間（0.02秒ごとに購入を判定する）
    private const float NEXT_BUY_TIME = 0.02f;

    //アイテムの購入価格の増加倍率
    private const float PRICE_COEFFICIENT = 1.07f;


	// ---------------------------
	// 全体の初期化処理
	// ---------------------------
	void Start () {
        //アイテムマネージャ取得
        itemManager = GameObject.FindGameObjectWithTag("Item").GetComponent<ItemManager>();
	}
	
    // ---------------------------
    // 毎フレームのUpdate処理
    // ---------------------------
	void Update () {
        //アイテムを作ったら購入判定を開始する（アイテムの値によって変えたいから）
        if (initFlg) BuyCheck();


        //ボタン長押し中
        if (longtapFlg) {
            //長押しタイマーが規定時間を超えたら購入開始
            longTapTimer += Time.deltaTime;
            // The hold must last at least 0.5 s. A shorter press buys only once, in ButtonUp.
            if (longTapTimer >= LONG_TAP_TIME){
                //0.02秒ごとに買う
                buyTimer += Time.deltaTime;
                // The timer is reset to zero instead of reduced, so at most one purchase happens
                // per frame. At 60 fps (about 0.0167 s per frame) that is roughly one purchase
                // every second frame.
                if (buyTimer >= NEXT_BUY_TIME){
                    //0.02秒たったら購入処理をして購入カウントを０に戻す
                    buyTimer = 0;
                    BuyProc();                    
                }
                //長押しで購入されている間は買える判定をしておく（離したときに購入されないようにしている）
                buyFlg = true;
            }
        }

    }


    /// <summary>
    /// アイテムデータを取得
    /// </summary>
    /// <param name="itemParam"></param> アイテムのデータパラメータ
    /// <param name="flg"></param> アイテムの説明を見せていいかどうか？true→見せる　false→見せない
    public void InitItemData(ItemData.Param itemParam,bool flg)
    {
        //ゲームデータ取得
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

        // param and gameData must be set before SetItemData and BuyCheck read
        // gameData.itemLevel[param.No].
        param = itemParam;
        initFlg = true;
        SetItemData(flg);

        //購入判定を一度行ってから次の設定に移す
        BuyCheck();
    }


    /// <summary>
    /// アイテムを購入する処理
    /// </summary>
    public void BuyProc()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);

        //アイテムのLvが0だったら

        if (gameData.itemLevel[param.No] == 0) {

            // The first purchase costs exactly BaseItemBuyPoint. Later purchases use the scaled
            // price in the else branch.
            gameData.syatikuPoint -= param.BaseItemBuyPoint;
            gameData.autoSyatikuPoint += param.BaseItemSPS;
            

            //最初の購入もストーリー再生中ではないかの判定をしている
            if (!gameData.replayStoryFlgArray[param.No+1]) {
                // Story No + 1 has not been unlocked for replay yet, so GameManager starts it with
                // false as the second argument.
                GameObject.Find("GameManager").GetComponent<GameManager>().CallStory(param.No+1,false);
            }
            else if (gameData.replayStoryFlgArray[param.No + 1] && !gameData.storyFlgArray[param.No + 1]) {
                // The story is already unlocked for replay but not yet marked seen. The
                // StoryManager's end processing runs for that number instead of playing the story.
                GameObject.FindGameObjectWithTag("StoryEnd").GetComponent<StoryManager>().SetNo(param.No + 1);
                GameObject.FindGameObjectWithTag("StoryEnd").GetComponent<StoryManager>().StoryEndProcess();

            } else
            {
                gameData.storyFlgArray[param.No + 1] = true;

            }
       

            //アイテムレベルを上げる
            gameData.itemLevel[param.No]++;
            // The item now has a level, so the full name and description are shown.
            SetItemData(true);

            //レベルが0だったときはアイテム番号を1つ上げる処理も行う
            GameObject.FindGameObjectWithTag("Item").GetComponent<ItemManager>().CreateSyatikuItem();

        } else
        {

            // The price uses the level before the increment, which matches what SetItemData
            // displayed. For example, base 100 at Lv 2 costs ceil(100 × 1.07²) = ceil(114.49) =
            // 115.
            gameData.syatikuPoint -= Math.Ceiling(param.BaseItemBuyPoint * Math.Pow(PRICE_COEFFICIENT, gameData.itemLevel[param.No]));
            gameData.autoSyatikuPoint += param.BaseItemSPS;

            //アイテムのレベルを上げる
            gameData.itemLevel[param.No]++;
            SetItemData(true);
        }

        //処理が終わったらデータを更新して保存
        GameObject.Find("SyatikuPtxt").GetComponent<Text>().text = Common.ConvSyatikuP(gameData.syatikuPoint);
        // Data is saved after every single purchase, including each one made during a long press.
        gameData.Save();
    }


    /// <summary>
    /// アイテムの情報を表示する処理
    /// </summary>
    /// <param name="flg"></param>　true→全表示　false→表示しない
    private void SetItemData(bool flg)
    {
        // With flg false, the name and description become placeholders. Level, price and SPS are
        // still filled in below.
        if (flg)
        {
            itemName.text = param.ItemName;
            itemMessage.text = param.ItemMessage;

        }
        else
        {
            itemName.text = "？？？";
            itemMessage.text = "？？？";
        }
        

        //アイテムのレベルが0はLvと収集力の表示をOFFにする
        if (gameData.itemLevel[param.No]==0) {
            // At level 0 the level and total SPS are hidden, and the unscaled base price and base
            // SPS gain are shown.
            itemLv.enabled = false;
            totalSyatikuPerSec.SetActive(false);
            buySyatikuPoint.text = Common.ConvSyatikuP(param.BaseItemBuyPoint) + "P";
            syatikuPointPerSec.text = "+"+Common.ConvSyatikuP(param.BaseItemSPS)+"SPS";
        } else if (gameData.itemLevel[param.No] == 1001)　//最大レベルは購入不可を示す表示にする
        {
            // Level 1001 shows dashes instead of price and gain. BuyCheck also keeps the button
            // disabled at this level.
            buySyatikuPoint.text = "-";
            syatikuPointPerSec.text = "-";
            itemLv.enabled = true;
            totalSyatikuPerSec.SetActive(true);
            itemLv.text = "Lv:" + gameData.itemLevel[param.No];
            //合計獲得する社畜Pを表示させる
            totalSyatikuPerSec.GetComponent<Text>().text = CalcTotalSyatikuPerSec();
        }
        else
        {
            //Lvの表示はONにする
            itemLv.enabled = true;
            totalSyatikuPerSec.SetActive(true);
            itemLv.text = "Lv:" + gameData.itemLevel[param.No];

            //合計獲得する社畜Pを表示させる
            totalSyatikuPerSec.GetComponent<Text>().text = CalcTotalSyatikuPerSec();

            //購入社畜Pを計算(小数点を切り上げている）
            buySyatikuPoint.text = Common.ConvSyatikuP(Math.Ceiling(param.BaseItemBuyPoint * Math.Pow(PRICE_COEFFICIENT, gameData.itemLevel[param.No]))) + "P";

            syatikuPointPerSec.text = "+" + Common.ConvSyatikuP(param.BaseItemSPS) + "SPS";

        }
    } 

    /// <summary>
    /// 社畜Pが購入額に足りているかの判定処理
    /// </summary>
    private void BuyCheck()
    {
        //アイテムの購入判定
        //レベル0はそのままの価格で判定
        if (gameData.itemLevel[param.No] == 0) {
            // At level 0, points are compared with the base price. Update repeats this check every
            // frame.
            if (gameData.syatikuPoint >= param.BaseItemBuyPoint && gameData.itemLevel[param.No] != 1001) {
                EnableButton();
            } else {
                DisableButton();
            }

        } 
        else
        {
            // This is the same ceil(base × 1.07^level) price that BuyProc subtracts, so an enabled
            // button means the next purchase is covered.
            if (gameData.syatikuPoint >= Math.Ceiling(param.BaseItemBuyPoint * Math.Pow(PRICE_COEFFICIENT, gameData.itemLevel[param.No])) && gameData.itemLevel[param.No] != 1001)
            {
                EnableButton();
            }
            else
            {
                DisableButton();
            }

        }
    }


    //ボタンを押せる状態にする処理
    private void EnableButton()
    {
        disableFlg = false;
        BuyBtn.GetComponent<Button>().enabled = true;
        BuyBtn.GetComponent<Image>().sprite = enableImg;
    }

    //ボタンを押せない状態にする処理
    private void DisableButton()
    {
        BuyBtn.GetComponent<Button>().enabled = false;
        BuyBtn.GetComponent<Image>().sprite = disableImg;
        // The order matters. buyFlg = true makes ButtonUp skip its purchase, and disableFlg is set
        // only afterwards because ButtonUp returns early while it is true. This also ends any long
        // press in progress.
        buyFlg = true;        
        ButtonUp();
        disableFlg = true;        
    }

    /// <summary>
    /// ボタンを押し込んだ時の処理
    /// </summary>
    public void ButtonDown()
    {
        // Presses on a disabled item are ignored, so neither purchase path starts.
        if (disableFlg) return;
        longtapFlg = true;
        buyFlg = false;
        longTapTimer = 0f;
        buyTimer = 0f;
    }

    /// <summary>
    /// ボタンを押し込んだのを離した時の処理
    /// </summary>
    public void ButtonUp()
    {
        if (disableFlg) return;
        //長押し中に購入されていない時の処理
        if (!buyFlg)
        {
            // A short tap makes one purchase on release. After a long-press purchase, buyFlg is
            // true and this call is skipped.
            BuyProc();

        }

        longtapFlg = false;
        buyFlg = false;
    }


    /// <summary>
    /// 合計社畜ポイント毎秒を計算する処理
    /// </summary>
    private string CalcTotalSyatikuPerSec()
    {
        // The result is BaseItemSPS × level for level ≥ 1, since the loop adds level − 1 more
        // copies. For example, base 5 at Lv 3 gives 5 + 5 + 5 = 15. This is only called when the
        // level is not 0.
        double total = param.BaseItemSPS;

        for (int i = 1;i<gameData.itemLevel[param.No];i++){
            total += param.BaseItemSPS;
        }

        return "+" + Common.ConvSyatikuP(total);
    }


}
