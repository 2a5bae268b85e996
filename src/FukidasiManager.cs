/*
 * Every ten seconds of counted play, shows one speech bubble over a random office worker or the
 * main character, and shows a farewell bubble over a worker who quits. SetFukidasiObj collects the
 * speakers: every object tagged "Mob" plus the one tagged "Chara". UpdateFukidashiMessage picks
 * the three lines from the row for GameData.storyProgress. Both results are cached until those
 * methods are called again. Nothing runs during story or ending, and the timer pauses while the
 * boss is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class FukidasiManager : MonoBehaviour {

  //吹き出し
  public GameObject fukidasi;
  //吹き出しの文字
  public Text fukidasiText;
  //表示する吹き出しのメッセージ
  private string[] fukidasiContent;

  //吹き出しの文字（社員用）
  private string[,] syainFukidashiContent= new string[,]{
    //01
    {
      "仕事楽しい",
      "やりがいある",
      "頑張ろう"
    },
    //02
    {
      "もう辞めたい",
      "しんどい・・・",
      "帰りたい・・・"
    },
    //03
    {
      "もう辞めたい",
      "しんどい・・・",
      "帰りたい・・・"
    },
    //04
    {
      "・・・・・・",
      "死にたい・・・",
      "疲れた・・・"
    },
    //社長
    {
      "仕事楽しい",
      "やりがいある",
      "頑張ろう"
    },
  };

  //退職するときのメッセージ
  private string[] leaveMessage= new string[]{
    "辞めてやる！","もう無理だ！","やってられるか！"
  };


  private float fukidasiTimer;
  /// <summary>
  /// The number of seconds of counted play between bubbles. Update resets the timer to 0 each time
  /// one is shown.
  /// </summary>
  private float fukidasiTime = 10;

  //吹き出しポジション
  private float[,] fukidasiPosition= new float[,]{
    {-162f,243f},
    {-68f,243f},
    {80f,243f},
    {171f,243f},
    {-162f,339f},
    {-68f,339f},
    {80f,339f},
    {171f,339f}
  };

  //GameManager
  private GameManager gameManager;
  //GameData
  private GameData gameData;

  //吹き出し処理をする対象
  private GameObject[]fukidasiTarget;
  void Start () {
    gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager>();
    gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData>();

    //吹き出し初期化
    UpdateFukidashiMessage ();

    //吹き出し対象をセット
    SetFukidasiObj();
  }

  void Update () {

    // In STORY and ENDING the whole update is skipped, timer included.
    if (gameManager.gameStat == GameManager.GAME_STAT.STORY || gameManager.gameStat == GameManager.GAME_STAT.ENDING){
      return;
    }

    // The timer only runs outside SYACHO, so a boss visit pauses the count without resetting it.
    if (gameManager.gameStat != GameManager.GAME_STAT.SYACHO){
      fukidasiTimer += Time.deltaTime;
    }
    if (fukidasiTimer >fukidasiTime){
      fukidasiTimer = 0;
      int fukidasiRandomTarget = Random.Range (0, fukidasiTarget.Length);
      // The bubble is placed 32 units above the chosen speaker's local position.
      fukidasi.transform.localPosition = new Vector2(fukidasiTarget[fukidasiRandomTarget].transform.localPosition.x,fukidasiTarget[fukidasiRandomTarget].transform.localPosition.y +32f);
      fukidasiText.text = fukidasiContent[Random.Range(0,fukidasiContent.Length)];
      fukidasi.SetActive (true);

      // HideFukidasi turns the bubble off two seconds later. A leave message shown in that window
      // is hidden by the same pending call.
      Invoke ("HideFukidasi",2);
    }
  }

  //進捗に合わせて吹き出しの文章を更新
  public void UpdateFukidashiMessage(){
    fukidasiContent = new string[3];
    // Rows are indexed by storyProgress, so values 0 to 4 are valid; row 4 repeats the cheerful
    // lines of row 0.
    fukidasiContent [0] = syainFukidashiContent [gameData.storyProgress, 0];
    fukidasiContent [1] = syainFukidashiContent [gameData.storyProgress, 1];
    fukidasiContent [2] = syainFukidashiContent [gameData.storyProgress, 2];
  }

  //吹き出しの表示対象をセット
  public void SetFukidasiObj(){
    // FindGameObjectsWithTag returns only active objects, so workers hidden by GameManager never
    // speak. The extra last slot holds the main character: 7 active mobs give an array of 8.
    fukidasiTarget = new GameObject[GameObject.FindGameObjectsWithTag ("Mob").Length +1];
    for (int i = 0; i < fukidasiTarget.Length -1; i++) {
      fukidasiTarget[i]= GameObject.FindGameObjectsWithTag ("Mob")[i];
    }
    fukidasiTarget[fukidasiTarget.Length -1]= GameObject.FindGameObjectWithTag ("Chara");
  }


  //吹き出し非表示
  void HideFukidasi(){
    fukidasi.SetActive (false);
  }

  //退職メッセージ
  public void ShowLeaveMessage(GameObject obj)
  {
    // Uses the same bubble and offset as the timed message, so it replaces any timed bubble still
    // showing.
    fukidasi.transform.localPosition = new Vector2(obj.transform.localPosition.x,obj.transform.localPosition.y +32f);
    fukidasiText.text = leaveMessage [Random.Range (0, leaveMessage.Length)];
    fukidasi.SetActive (true);

    Invoke ("HideFukidasi",2);
  }
}
