/*
 * Builds the story replay window by creating one ReplayStoryItem per row of the current language's
 * story sheet under itemPlace, and destroys the window on close.
 */
using UnityEngine;

public class ReplayStoryManager : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================
    public StoryData storyData;
    public GameObject replayStoryItem;
    public Transform itemPlace;

    // ===========================
    // プライベート変数
    // ===========================
    private GameData gameData;


    // 全体の初期化処理
    void Start () {
        this.name = "ReplayStoryWinow";
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

        CreateReplayStoryItem();
	}

    /// <summary>
    /// アイテムをStoryDataをもとに作る
    /// </summary>
    private void CreateReplayStoryItem()
    {
        // Every row gets an entry. Whether it is locked is decided by each ReplayStoryItem.
        for (int i= 0;i< storyData.sheets[gameData.localizeLang].list.Count; i++)
        {
            
            GameObject storyItemObj = Instantiate(replayStoryItem, itemPlace, false);
            storyItemObj.GetComponent<ReplayStoryItem>().InitStoryData(storyData.sheets[gameData.localizeLang].list[i]);
        }

    }

    /// <summary>
    /// 閉じる処理
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        Destroy(this.gameObject);
    }

}
