/*
 * Builds the scrolling list of item rows from saved levels and the current language's item sheet.
 * It rebuilds the whole list at start and whenever CreateSyatikuItem is called again. It also
 * slides the panel away and picks a message from the furthest owned item.
 */
using System.Collections;
using UnityEngine;

public class ItemManager : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================
    public ItemData itemData;
    public GameObject SystikuItemPref;
    public Transform itemPlace;

    // ===========================
    // プライベート変数
    // ===========================
    private GameData gameData;

	// ---------------------------
	// 全体の初期化処理
	// ---------------------------
	void Start () {
        //ゲームデータを取得
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

        CreateSyatikuItem();
	}


    /// <summary>
    /// アイテムを作る
    /// </summary>
    public void CreateSyatikuItem()
    {
        //先に生成されているオブジェクトを削除する
        GameObject[] obj = GameObject.FindGameObjectsWithTag("SyatikuItem");
        foreach (GameObject go in obj)
        {
            Destroy(go);
        }

        //アイテムが見えていいかどうかを判定
        for (int i = 0; i < gameData.itemLevel.Length; i++) {
            if (gameData.itemLevel[i] == 0) {
                // The first item with level 0 is created with its text hidden, and the loop stops
                // there. For example, levels [3,1,0,0] create items 0 and 1 shown and item 2
                // hidden, and item 3 is not created.
                GameObject nextItemObj = Instantiate(SystikuItemPref, itemPlace, false);
                // Sheet row i is used for level slot i, so the sheet and itemLevel must be in the
                // same order.
                nextItemObj.name = "Item_"+itemData.sheets[gameData.localizeLang].list[i].No;
                nextItemObj.GetComponent<Item>().InitItemData(itemData.sheets[gameData.localizeLang].list[i],false);
                
                break;
            }
            
            GameObject itemObj = Instantiate(SystikuItemPref, itemPlace, false);
            itemObj.name = "Item_" + itemData.sheets[gameData.localizeLang].list[i].No;
            itemObj.GetComponent<Item>().InitItemData(itemData.sheets[gameData.localizeLang].list[i],true);
        }

    }


    //移動させて閉じるやつ
    public void Close()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        //アイテムマネージャーを画面の下に移動させる
        Hashtable iTweenArg = new Hashtable();
        iTweenArg.Add("y", -500f);
        iTweenArg.Add("time", 1f);
        iTweenArg.Add("isLocal", true);
        // This only slides the panel to local y = −500 over 1 second. The object stays alive.
        iTween.MoveTo(this.gameObject, iTweenArg);
    }


    /// <summary>
    /// Tweet用メッセージを取ってくる
    /// </summary>
    /// <returns></returns>
    public string GetTweetMsg()
    {
        // This value is returned when the first item has level 0.
        string msg = "仕事楽しい";

        //前から見て０のレベルの前の番号を使う
        for (int i = 0; i < gameData.itemLevel.Length; i++) {
            if (gameData.itemLevel[i] != 0) {
                // The message is overwritten for each leading item with a nonzero level, so the
                // result comes from the last owned item before the first level-0 item.
                msg = itemData.sheets[gameData.localizeLang].list[i].ItemMessage;
            } else
            {
                break;
            }
        }

        return msg;
    }

}
