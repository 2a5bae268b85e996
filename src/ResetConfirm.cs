/*
 * Shows how many souls a reset would grant and performs the reset. The soul count is the sum of
 * all item levels. Resetting adds that count to syatikuSprit and clears points, item levels and
 * story progress. It then saves and rebuilds the item list, the soul menu, the mob characters and
 * the speech bubbles.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetConfirm : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================
    public Text spritNumTxt;


    // ===========================
    // プライベート変数
    // ===========================
    private GameData gameData;
    /// <summary>
    /// Computed once in Start and reused by ResetData. It starts at 0 and is only added to in
    /// CalcSpritNum.
    /// </summary>
    private int spritNum;

	// 全体の初期化処理
	void Start () {

        this.name = "ResetConfirm";
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

        //スプリット社畜の魂を表示
        spritNumTxt.text = CalcSpritNum();
    }

    /// <summary>
    /// スプリットする社畜の魂を計算する処理
    /// </summary>
    private string CalcSpritNum()
    {
        // The soul count is the total of all item levels. For example, levels [10, 5, 0] give 15.
        for(int i=0;i< gameData.itemLevel.Length; i++)
        {
            spritNum += gameData.itemLevel[i];

        }
        return spritNum.ToString()+"個";
    }


    /// <summary>
    /// スプリットする処理
    /// </summary>
    public void ResetData()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        //仕事状況判定用のデータをリセットする
        gameData.syatikuSprit += spritNum;
        gameData.syatikuPoint = 0f;
        gameData.autoSyatikuPoint = 0f;
        gameData.tapSyatikuPoint = 1f;

        for (int i = 0; i < gameData.itemLevel.Length; i++)
        {
            gameData.itemLevel[i] = 0;
            
        }


        //ストーリー再生まわりのフラグをリセットする
        for (int i = 1; i < gameData.storyFlgArray.Length; i++)
        {
            // The loop starts at 1, so storyFlgArray[0] keeps its value.
            gameData.storyFlgArray[i] = false;
        }
        gameData.storyProgress = 0;


        //再起動回数を更新
        gameData.splitCount++;

        //データを保存
        gameData.Save();


        //アイテムをリセットする
        GameObject.FindGameObjectWithTag("Item").GetComponent<ItemManager>().CreateSyatikuItem();


        //スプリットメニューを再描画する
        Destroy(GameObject.Find("SyatikuSprit"));
        // The old menu is removed and a new one opened, so its soul count and item list reflect
        // the new totals.
        GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>().OpenSyatikuSprit();


        //モブキャラクターを初期化する
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ShowAllMob();

        //フキダシをリセットした状態にする
        GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().SetFukidasiObj();
        GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().UpdateFukidashiMessage();

        //ウィンドウを閉じる
        Close();

    }

    /// <summary>
    /// 確認ウィンドウを閉じる処理
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        Destroy(this.gameObject);
    }
}
