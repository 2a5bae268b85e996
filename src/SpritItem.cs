/*
 * Shows one bonus item in the soul menu and enables its button only when syatikuSprit covers the
 * price. Pressing the button opens a confirm window. Confirming writes the item's effect into one
 * of three bonus arrays, deducts the souls and saves. It then recalculates the tap bonus and
 * rebuilds the soul menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpritItem : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================   
    public Text itemName;
    public Text itemPrice;
    public Button buyBtn;
    public Image buttonImg;
    public Sprite enableImg;
    public Sprite disableImg;
    public GameObject buyConfirm;
    
    private SpritItemData.Param param;

    private GameData gameData;


    //リピートして購入できてしまう問題対処
    private bool repeatedlyFlg;

    public void SetData(SpritItemData.Param itemParam)
    {
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

        param = itemParam;
        // The button state depends on gameData, so gameData is fetched first.
        BuyCheck();

        this.name = "SpritItem_" + param.No;

        itemName.text = param.ItemName;
        itemPrice.text = "社畜魂" + "\n" + param.BuySprit;
    }


    /// <summary>
    /// スプリット社畜Pが購入額に足りているかの判定処理
    /// </summary>
    private void BuyCheck()
    {
        //アイテムの購入判定
        if (gameData.syatikuSprit >= param.BuySprit)
        {
            // Disabling the Button component blocks clicks, and the sprite swap shows the state.
            buyBtn.enabled = true;
            buttonImg.sprite = enableImg;
        }
        else
        {
            buyBtn.enabled = false;
            buttonImg.sprite = disableImg;
        }
    }

    /// <summary>
    /// こちらを購入しますか的なウィンドウを表示する処理
    /// </summary>
    public void BuyConfirm()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        GameObject obj = Instantiate(buyConfirm,GameObject.Find("PopupPlace").transform,false);
        // Passes this component so the confirm window can call BuyItem on it.
        obj.GetComponent<SpritBuyConfirm>().SetDiscription(param.BuySprit,param.ItemName,this.GetComponent<SpritItem>());
    }

    /// <summary>
    /// アイテム購入の処理
    /// </summary>
    public void BuyItem()
    {
        if (repeatedlyFlg) return;
        repeatedlyFlg = true;

        
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);


        //社畜P毎秒の処理の時
        if (param.No < gameData.spritBonusSyatikuPSec.Length) {
            gameData.spritBonusSyatikuPSec[param.No] = param.ItemEffect;

        } else if (param.No < gameData.spritBonusSyatikuPSec.Length + gameData.spritBonusTap.Length) {
            //タップの時
            gameData.spritBonusTap[param.No- gameData.spritBonusSyatikuPSec.Length] = param.ItemEffect;

            //休憩の時
        }else
        {
            gameData.spritBonusHoutiTime[param.No - gameData.spritBonusSyatikuPSec.Length - gameData.spritBonusTap.Length] = param.ItemEffect;

        }

        gameData.syatikuSprit -= param.BuySprit;

        //データを保存
        gameData.Save();

        //タップ効果を再計算する
        GameObject.FindGameObjectWithTag("Tap").GetComponent<TapManager>().CalcBonus();

        //袋を開いた時のステータスを再計算＋再描画をする
        GameObject.Find("SyatikuSprit").GetComponent<SyatikuSpritManager>().UpdateSpritData();


        // The object is removed after the menu rebuild has been requested.
        Destroy(this.gameObject);
    }

}
