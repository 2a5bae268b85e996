/*
 * Runs the office scene. On start it plays the prologue if unseen, marks the ending state, grants
 * the absence bonus, sets the boss delay and hides workers who have quit. Each frame it counts
 * toward the next boss visit and switches between office and home from UIManager's clock and the
 * hour table for the current storyProgress. It also opens the exit dialog on Back or Menu.
 * gameStat is the shared state the bubble managers read to pause themselves. Pausing the app saves
 * GameData with a flag and timestamp, which brings up a bonus popup on resume or next launch.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour {
  const float SYATYO_DEL_TIME = 30;

  //プロローグプレハブ
  public GameObject storyProloguePref;

  //表示場所
  public GameObject storyPlace;

  //社長来訪プレハブ
	public GameObject syachoObj;

  //社長が来訪する際の親
  public Transform syachoPlace;

  //家プレハブ
  public GameObject homePref;

  //家への移動用親
  public Transform homePlace;

  //モブを格納
  public GameObject[] mob;

  //読み込み処理の時間調整
  public float SYATYO_TIME;

  //逃げ出した社員が減るまでにかかる時間
  private float syatyoTimer;

  //タイマー保存用
  private float syatyoDelTimer;

  //ボーナスプレハブ
  public GameObject bonusPref;

  //ポップ表示用
  public Transform popupPlace;

  //プリハブ
  public GameObject exitWindow;

  //家フラグ
  private bool homeFlg;

  //カメラ白くするフラグ
  public bool moveFlg;

  //ゲームの状態
  public enum GAME_STAT
  {
    NORMAL,
    SYACHO,
    SYACHO_TUTO,
    HOME,
    STORY,
    ENDING
  };

  //ゲームの状態
  public GAME_STAT gameStat;

  //ゲームデータ
  private GameData gameData;

  //UIマネージャー
  private UIManager uiManager;

  //家に戻る時間
  private float[,] homeTime = new float[,]{
    {8,18},
    {8,20},
    {7,24},
    {1,6},
    {8,18}
  };

  void Awake(){
    //fps
    QualitySettings.vSyncCount = 0;
    // The 40 fps target takes effect because vSyncCount 0 turns vsync off.
    Application.targetFrameRate = 40;
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    gameStat = GAME_STAT.NORMAL;

    // GameData is kept alive across scenes. When it is not present, the Splash scene is loaded
    // instead.
    if(GameObject.FindGameObjectWithTag ("GameData")){
      gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData>();
    }else{
      SceneManager.LoadScene ("Splash");
    }
    uiManager = GameObject.FindGameObjectWithTag ("UI").GetComponent<UIManager>();
  }

  // Use this for initialization
  void Start () {
    if(GoogleAnalytics.instance){
      GoogleAnalytics.instance.LogScreen("GameStart");
    }
      //音声
    SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.MAIN,true);

    //ストーリーを再生
    if(!gameData.storyFlgArray[0]){
      // The prologue plays while story flag 0 is unset, which is the first launch.
      CallStory(0,false);
    }


    //重複しないように
    if (gameData.storyFlgArray [14]) {
      // Flag 14 marks the finished story. ENDING stops the boss timer but still lets the office
      // and home switch run.
      gameStat = GAME_STAT.ENDING;
    }

    // A flag left set by an earlier pause means the app was left while running, so the bonus popup
    // is also shown at launch.
    if(gameData.appliEndFlg){
      AppliStopBonus();
    }

    //社長に対する時間の調整
    if(!gameData.syachoFirstFlg){
      // The first boss visit comes after 5 seconds; once syachoFirstFlg is set, visits are 180
      // seconds apart.
      SYATYO_TIME = 5;
    }else{
      SYATYO_TIME = 180;
    }

    InitMob ();
  }



  /// <summary>
  /// Story 0 instantiates the prologue prefab under storyPlace, while any other number goes to the
  /// StoryManager already on storyPlace. STORY is set first, which stops this Update and both
  /// bubble managers.
  /// </summary>
  public void CallStory(int storyNo,bool replay){
    gameStat = GAME_STAT.STORY;
    if(storyNo != 0){
      storyPlace.GetComponent<StoryManager>().SetStoryData (storyNo,replay);
    }else{
      //プロローグ再生
      GameObject go = Instantiate(storyProloguePref,storyPlace.transform,false);
      go.GetComponent<StoryManager>().SetStoryData (storyNo,replay);
    }
  }

  // Update is called once per frame
  void Update () {

    // In STORY and SYACHO_TUTO the boss timer, the office and home switch and the Back key are all
    // inactive.
    if(gameStat ==GAME_STAT.STORY || gameStat ==GAME_STAT.SYACHO_TUTO){
      return;
    }

    if(gameStat != GAME_STAT.SYACHO && gameStat != GAME_STAT.ENDING){
      syatyoTimer += Time.deltaTime;
    }


	  //一定時間後に社長の処理を呼ぶ
    if(syatyoTimer >= SYATYO_TIME){
      gameStat = GAME_STAT.SYACHO;
      syatyoTimer = 0;
      Instantiate(syachoObj,syachoPlace,false);
    }

    //家を表示するための処理
    if(gameData.storyProgress <3 ||gameData.storyProgress ==4){

      //時間がきたら
      if (uiManager.syatikuTimeCount >= ( homeTime[gameData.storyProgress,1] -1)) {
        if(!moveFlg){
          moveFlg = true;
          GameObject.FindGameObjectWithTag ("Chara").GetComponent<CharactorManager> ().MoveX (true);
        }
      }
      // One of the two moves is called every frame, but homeFlg and companyFlg make each act only
      // on the first call after a switch.
      if(uiManager.syatikuTimeCount <= homeTime[gameData.storyProgress,0]
      ||uiManager.syatikuTimeCount >= homeTime[gameData.storyProgress,1]){
        MoveHome();
      }else{
        MoveCompany();
      }
    }else{
      //時間がきたら
      if (uiManager.syatikuTimeCount >= ( homeTime[gameData.storyProgress,0] -1)) {
        if(!moveFlg){
          moveFlg = true;
          GameObject.FindGameObjectWithTag ("Chara").GetComponent<CharactorManager> ().MoveX (true);
        }
      }
			if( uiManager.syatikuTimeCount >=homeTime[gameData.storyProgress,0] && uiManager.syatikuTimeCount <= homeTime[gameData.storyProgress,1]){
        MoveHome();
      }else{
        MoveCompany();
      }

    }

    // This name check matches the name ExitWindow gives itself, so only one dialog is open at a
    // time.
    if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Menu)) {
      if(!GameObject.Find ("ExitWindow")){
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
        Instantiate (exitWindow);
      }
    }
  }

  //家に移動
  public void MoveHome(){
    // The home prefab is created and handed to TapManager once per visit home; the flag blocks
    // repeats until MoveCompany clears it.
    if (!homeFlg) {
      homeFlg = true;
      companyFlg = false;
      GameObject go =  Instantiate (homePref, homePlace, false);
      GameObject.FindGameObjectWithTag ("Tap").GetComponent<TapManager> ().MoveHome (go);
    }
  }

  //会社に移動する処理
  private bool companyFlg = true;
  public void MoveCompany()
  {
    // companyFlg starts true, so office hours do nothing until a home visit has cleared it. The
    // character only moves when moveFlg has not already been raised before the switch.
    if (!companyFlg ) {
      if (!moveFlg) {
        moveFlg = true;
        GameObject.FindGameObjectWithTag ("Chara").GetComponent<CharactorManager> ().MoveY (true);
      }
      homeFlg =false;
      companyFlg= true;
      // HomeManager names its object "home" in Start, which is how it is found here.
      GameObject.Find ("home").GetComponent<HomeManager> ().MoveTap (GameObject.FindGameObjectWithTag ("Tap"));
    }
  }

  //モブ削除
  public IEnumerator RemoveMob(int remove){
    //退職メッセージ
    GameObject.Find ("FukidasiPlace").GetComponent<FukidasiManager> ().ShowLeaveMessage (mob[remove]);
    // This method yields, so it runs only when started as a coroutine. It waits two seconds, the
    // time the leave bubble stays up, before the worker moves off.
    yield return new WaitForSeconds (2);
    //移動する
    mob [remove].GetComponent<MobManager> ().MoveX (true);

  }

  //初期起動時にセットしているモブを確認し、表示状態を整える
  public void InitMob(){
    // Checks flags from the latest quit backwards. Each match hides that worker and every later
    // one: flag 8 set but not 10 or 11 hides mob[2] onward. Once flag 14 is set, every worker
    // keeps its scene state.
    if(!gameData.storyFlgArray [14]){
      if (gameData.storyFlgArray [11]) {
        HideMob(0);
      } else
      if (gameData.storyFlgArray [10]) {
        HideMob(1);
      } else
      if (gameData.storyFlgArray [8]) {
        HideMob(2);
      } else
      if (gameData.storyFlgArray [7]) {
        HideMob(3);
      } else
      if (gameData.storyFlgArray [5]) {
        HideMob(4);
      } else
      if (gameData.storyFlgArray [4]) {
        HideMob(5);
      } else
      if (gameData.storyFlgArray [2]) {
        HideMob(6);
      }
    }
  }

  /// <summary>
  /// Hides every entry from hideNo to the end of mob, so the array order is the order in which
  /// workers leave.
  /// </summary>
  private void HideMob(int hideNo){
    for (int i = hideNo; i < mob.Length; i++) {
      mob [i].SetActive (false);
    }
  }

  public void ShowAllMob(){
    for (int i = 0; i < mob.Length; i++) {
      mob [i].SetActive (true);
    }
  }

  /// <summary>
  /// Pausing sets appliEndFlg and lastTime before saving. Resuming shows the bonus popup whenever
  /// that flag is set.
  /// </summary>
  void OnApplicationPause(bool pauseStatus){
    if(pauseStatus){
      gameData.appliEndFlg = true;
      gameData.lastTime = DateTime.Now;
      gameData.Save ();
    }else{
      if(gameData.appliEndFlg){
        AppliStopBonus();
      }
    }
  }

  void AppliStopBonus(){

    Instantiate (bonusPref,popupPlace,false);
  }
}
