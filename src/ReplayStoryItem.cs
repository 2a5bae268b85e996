/*
 * Fills one entry of the story replay list from a story data row. If the story is not yet unlocked
 * for replay, the entry is shown as locked. Tapping an unlocked entry hides the replay list and
 * plays that story.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayStoryItem : MonoBehaviour {

    // ===========================
    // シリアライズ変数
    // ===========================
    public Text storyName;
    public GameObject item;


    // ===========================
    // プライベート変数
    // ===========================
    private GameData gameData;
    private StoryData.Param storyParam;


    // Use this for initialization
    public void InitStoryData(StoryData.Param param)
    {
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        storyParam = param;
        this.name = "StoryItem_" + storyParam.No;

        storyName.text = storyParam.StoryName;


        // Locked entries keep "？？？", are dimmed to 30% gray and lose their Button, so ReplayStory
        // cannot be triggered from them.
        if (gameData.replayStoryFlgArray[storyParam.No])
        {
            storyName.text = storyParam.StoryName;

        }
        else
        {
            storyName.text = "？？？";
            //見る前の色にする
            item.GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1f);

            //タップを無効にする
            item.GetComponent<Button>().enabled = false;
        }


    }


    /// <summary>
    /// ストーリーを再生する処理
    /// </summary>
    public void ReplayStory()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // GameObject.Find only returns active objects, so the group must still be active here. It
        // is hidden before the story is called with true.
        GameObject.Find("ReplayStoryGroup").SetActive(false);
        GameObject.Find("GameManager").GetComponent<GameManager>().CallStory(storyParam.No,true);
    }


}
