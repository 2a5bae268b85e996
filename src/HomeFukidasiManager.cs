/*
 * Shows home speech bubbles for the daughter, the wife and the employee, one at a time, at random
 * gaps of 7 to 12 seconds. When the timer runs out, story flags choose the speaker. The line comes
 * from that speaker's table row for the current storyProgress, and the bubble hides after two
 * seconds. Only story playback stops the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeFukidasiManager : MonoBehaviour {

  public GameObject fukidasiMusume;
  public GameObject fukidasiTuma;
  public GameObject fukidasiChara;

  public Text fukidasiMusumeTxt;
  public Text fukidasiTumaTxt;
  public Text fukidasiCharaTxt;


  private GameData gameData;
  private GameManager gameManager;

  //メッセージ切り替え用のタイマー
  private float fukidasshiTime;
  private float fukidasshiTimer;
  //メッセージを表示する対象
  private int fukidashiTarget;

  private bool messageFlg;

  //娘のメッセージ
  private string[,] musumeMessage = new string[,]{
    {
      "パパおかえりなさい！",
      "パパだいすき！",
      "おしごとがんばって！",
    },
    {
      "おかえりなさい・・・",
      "・・・・・・",
      string.Empty
    },
    {
      "・・・・・・",
      "・・・・チッ！",
      "・・・・うざ"
    },
  };

  //妻のメッセージ
  private string[,] tumaMessage = new string[,]{
    //幸せ
    {
      "おかえりなさい",
      "アナタ、いつもありがとう",
      "幸せ"
    },
    //01
    {
      "おかえりなさい",
      "お仕事大変そうね・・・",
      "無理しないでね・・・"
    },
    //02
    {
      "・・・・・・",
      "はぁ・・・",
      string.Empty
    },
    //03
    {
      string.Empty,
      string.Empty,
      string.Empty
    },
    {
      "幸せ",
      "アナタ、いつもありがとう",
      "お仕事頑張って！"
    }
  };

  //サラリーマン本人のメッセージ
  private string[,] charaMessage = new string[,]{
    {
      "ただいま",
      "明日も頑張ろう",
      "充実してるなぁ",
    },
    {
      "ただいま",
      "仕事忙しい",
      "疲れた・・・"
    },
    {
      "・・・・・・",
      "はぁ・・・",
      "ふぅ・・・"
    },
    {
      "・・・・・・",
      "死にたい・・・",
      "疲れた・・・"
    },
    {
      "幸せ",
      "人生楽しい",
      "いつもありがとう"
    }
  };

  // Use this for initialization
  void Start () {
    gameData = GameObject.Find ("GameData").GetComponent<GameData> ();
    gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager>();
    // The float overload of Random.Range includes both ends, so gaps run from 7 to 12 seconds.
    fukidasshiTime = Random.Range(7f,12f);
  }

  void InitMessage(){

  }

  // Update is called once per frame
  void Update () {

    if(gameManager.gameStat == GameManager.GAME_STAT.STORY){
      return;
    }

    fukidasshiTimer += Time.deltaTime;
    if(fukidasshiTimer >= fukidasshiTime){
      fukidasshiTimer = 0;
      fukidasshiTime = Random.Range(7f,12f);

      //吹き出し表示対象を決める
      if(!gameData.storyFlgArray[12]){
        // Before flag 12 all three may speak; the int overload excludes its upper bound, so this
        // gives 0, 1 or 2.
        fukidashiTarget = Random.Range(0,3);
      }else{
        // After flag 12 only the employee speaks, until flag 14 lets the wife (1) speak again; the
        // daughter (2) is never chosen after flag 12.
        if (gameData.storyFlgArray [14]) {
          fukidashiTarget = Random.Range (0, 2);
        } else {
          fukidashiTarget = 0;
        }
      }
      switch (fukidashiTarget){
        case 0:
          // Column 0 is never used here, because Random.Range(1,3) gives only 1 or 2.
          fukidasiCharaTxt.text = charaMessage[gameData.storyProgress,Random.Range(1,3)];
          fukidasiChara.SetActive(true);
          Invoke("HideCharaFukidasi",2);
        break;
        case 1:
          //引きこもり期間中は発言１のみ
          if (gameData.storyProgress == 2) {
            fukidasiTumaTxt.text = tumaMessage[gameData.storyProgress,Random.Range(1,2)];
          }else{
            fukidasiTumaTxt.text = tumaMessage[gameData.storyProgress,Random.Range(1,3)];
          }
          fukidasiTuma.SetActive(true);
          Invoke("HideTumaFukidasi",2);
        break;
        case 2:
          //娘は2度以降は発言２のみ
          if (gameData.storyProgress == 1) {
            fukidasiMusumeTxt.text = musumeMessage[gameData.storyProgress,Random.Range(1,2)];
          }else{
            fukidasiMusumeTxt.text =musumeMessage[gameData.storyProgress,Random.Range(1,3)];
          }
          fukidasiMusume.SetActive(true);
          Invoke("HideMusumeFukidasi",2);
        break;
      }
		}
	}
  void HideMusumeFukidasi(){
    fukidasiMusume.SetActive(false);
  }

  void HideTumaFukidasi(){
    fukidasiTuma.SetActive(false);
  }

  void HideCharaFukidasi(){
    fukidasiChara.SetActive(false);
  }
}
