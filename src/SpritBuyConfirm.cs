/*
 * Confirms the exchange of souls for a bonus item. SetDiscription must be called first to store
 * the SpritItem and show the cost text. BuySpritItem then logs the exchange, hands the purchase to
 * that item and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpritBuyConfirm : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================
    public Text discription;

    // ===========================
    // プライベート変数
    // ===========================
    private SpritItem spritItem;
    private string spritItemName;

    // 全体の初期化処理
    void Start () {
        this.name = "SpritBuyConfirm";
    }

    /// <summary>
    /// 購入情報を表示する処理
    /// </summary>
    /// <param name="buySprit"></param>
    public void SetDiscription(int buySprit,string itemName,SpritItem item)
    {
        // This must run before BuySpritItem, which calls BuyItem on the stored item.
        spritItem = item;
        spritItemName = itemName;
        discription.text = "社畜魂" + buySprit + "個と\n" + itemName + "\nを交換しますか？";
    }

    /// <summary>
    /// これを買うスイッチ
    /// </summary>
    public void BuySpritItem()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // The event is logged only if the analytics instance exists, with the item name as its
        // label.
        if (GoogleAnalytics.instance) GoogleAnalytics.instance.LogEvent("魂交換", spritItemName);

        spritItem.BuyItem();

        Destroy(this.gameObject);
    }

    /// <summary>
    /// 購入確認ウィンドウを閉じる処理
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        Destroy(this.gameObject);
    }
}
