/*
 * Builds the soul menu. It shows the soul count and creates a SpritItem for every bonus slot still
 * at 0, then sizes the scroll area to the item count. After a purchase it rebuilds the items and
 * shrinks the area by one row. It also opens the reset confirm window.
 */
using UnityEngine;
using UnityEngine.UI;

public class SyatikuSpritManager : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================
    public Text title;
    public Text discription_1;
    public GameObject resetConfirm;
    public RectTransform scrollPlace;
    public SpritItemData spritData;

    public GameObject spritItem;
    public Transform itemPlace;

    // ===========================
    // プライベート変数
    // ===========================
    private GameData gameData;
    /// <summary>
    /// The number of item objects, used to size the scroll area.
    /// </summary>
    private int itemNum;


    /// <summary>
    /// スプリットのメニューを初期化する処理
    /// </summary>
    // 全体の初期化処理
    void Start () {
        // SpritItem and ResetConfirm look this menu up by this name.
        this.name = "SyatikuSprit";
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

        InitData();
        // Newly instantiated items are already findable by tag, so the following count includes
        // them. The content height is 380 plus 70 per item, so 5 items give 730.
        CreateSpritItem();

        //オブジェクト生成時にで来たアイテムの数を計算
        itemNum  = GameObject.FindGameObjectsWithTag("SpritItem").Length;

        //スクロールする領域のサイズを指定する
        float height = itemNum * 70;

        //高さはアイテムを作った数×70を使う
        scrollPlace.sizeDelta = new Vector2(400, 380 + height);
    }


    /// <summary>
    /// スプリットのメインページを作る処理
    /// </summary>
    private void InitData()
    {
        // Each soul adds 1 to the tap value, as in StatusManager's tap calculation.
        title.text = "社畜の魂：" + gameData.syatikuSprit;
        discription_1.text = "タップで得られる社畜P＋" + gameData.syatikuSprit + "(魂1につき＋1)";
    }




    /// <summary>
    /// アイテムを作る
    /// </summary>
    private void CreateSpritItem()
    {
        //ゲームデータの収集力ボーナスを１ずつ見て、0だったら作る
        for (int i=0;i<gameData.spritBonusSyatikuPSec.Length; i++) {
            
            // A value of 0 marks a bonus not yet bought, so only unbought bonuses are listed.
            if (gameData.spritBonusSyatikuPSec[i] == 0) {
                GameObject spritItemObj = Instantiate(spritItem, itemPlace, false);
                spritItemObj.GetComponent<SpritItem>().SetData(spritData.sheets[gameData.localizeLang].list[i]);
            }
        }

        //ゲームデータの収集力ボーナスタップを１ずつ見て、0だったら作る
        for (int i = 0; i < gameData.spritBonusTap.Length; i++)
        {
            if (gameData.spritBonusTap[i] == 0)
            {
                GameObject spritItemObj = Instantiate(spritItem, itemPlace, false);
                // Sheet rows follow the same order as SpritItem.BuyItem: per-second rows first,
                // then tap rows offset by the per-second count, then idle rows offset by both
                // counts.
                spritItemObj.GetComponent<SpritItem>().SetData(spritData.sheets[gameData.localizeLang].list[(gameData.spritBonusSyatikuPSec.Length) + i]);
            }
        }

        //ゲームデータの収集力ボーナス休憩時間を１ずつ見て、0だったら作る
        for (int i = 0; i < gameData.spritBonusHoutiTime.Length; i++)
        {
            if (gameData.spritBonusHoutiTime[i] == 0)
            {
                GameObject spritItemObj = Instantiate(spritItem, itemPlace, false);
                spritItemObj.GetComponent<SpritItem>().SetData(spritData.sheets[gameData.localizeLang].list[(gameData.spritBonusTap.Length + gameData.spritBonusSyatikuPSec.Length) + i]);
            }
        }
    }

    /// <summary>
    /// アイテムを購入し、データを更新して、再描画を行う処理
    /// </summary>
    public void UpdateSpritData()
    {
        //先に生成されているアイテムオブジェクトを削除する
        GameObject[] obj = GameObject.FindGameObjectsWithTag("SpritItem");
        foreach (GameObject go in obj)
        {
            // Destroy takes effect at the end of the frame, so the item count below is decremented
            // instead of recounted by tag.
            Destroy(go);
        }

        InitData();
        CreateSpritItem();

        //購入した分アイテム数を減らす
        itemNum--;
        //スクロールする領域のサイズを指定する
        float height = itemNum * 70;

        //高さはアイテムを作った数×70を使う
        scrollPlace.sizeDelta = new Vector2(400, 380 + height);

    }


    /// <summary>
    /// スプリット確認ウィンドウ出現の処理
    /// </summary>
    public void ResetData()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // The confirm window is created, then reparented under PopupPlace without keeping its
        // world position.
        GameObject obj = Instantiate(resetConfirm);
        obj.transform.SetParent(GameObject.Find("PopupPlace").transform,false);
    }

    /// <summary>
    /// 社畜スプリットメニューを閉じる処理
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        Destroy(this.gameObject);
    }
}
