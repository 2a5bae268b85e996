/*
 * Holds the live game state as public fields on one object that survives scene loads, and copies
 * it to and from a SaveData record. Save copies every field into saveData and hands the record to
 * FileController. Load reads the stored record, or a fresh one when none exists, and copies every
 * field out. New does the same copy from a fresh record. A field left out of any of these three
 * copies is not saved or not restored.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameData : MonoBehaviour {


  //ファイル保存
  private FileController file;

  //セーブデータ
  public SaveData saveData;

  //ローカライズ用の言語
  public int localizeLang;


  //全社畜ポイント
  public double totalSyatikuPoint;

  //社畜ポイント
  public double syatikuPoint;

  //タップによる増加ポイント
  public double tapSyatikuPoint;

  //自動増加ポイント
  public double autoSyatikuPoint;

  //社畜要素のゲージ
  public int syatikuGage;

  //政策レベル
  public int[] itemLevel;

  //社畜思考スプリット獲得
  public int syatikuSprit;

  //スプリット獲得フラグ（社畜）
  public int tapCount;

  //プレイ時間
  public int playTime;

  //分割回数
  public int splitCount;

  //ストーリー再生フラグ
  public bool[] storyFlgArray;

  //1回目ストーリー再生後に押すとリプレイストーリーフラグ
  public bool[] replayStoryFlgArray;

  //社長の最初のフラグ
  public bool syachoFirstFlg;

  //社長が現れた回数
  public int syachoCount;

  //ストーリー進捗状態
  public int storyProgress;

  //アプリ終了時間
  public DateTime lastTime;

  //アプリ終了フラグ
  public bool appliEndFlg;

  //思考停止スプリットボーナス
  public int[] spritBonusSyatikuPSec;
  public int[] spritBonusTap;
  public int[] spritBonusHoutiTime;

  //レビュー依頼フラグ
  public bool reviewFlg;

  private void Awake(){
    // The fixed name lets other scripts find this object with GameObject.Find("GameData"), as
    // HomeFukidasiManager does.
    name = "GameData";

    // A FileController component is expected on the same GameObject; Save calls it through this
    // field.
    file = GetComponent<FileController>();

    // GameManager looks this object up by tag and loads the Splash scene when it is absent, so it
    // must live across scene changes.
    DontDestroyOnLoad (gameObject);

    //地域判定
    //現在はすべて日本語固定
    if (Application.systemLanguage != SystemLanguage.Japanese)
    {
      localizeLang = Constant.LOCALIZE_JA;
    }
    else
    {
      localizeLang = Constant.LOCALIZE_JA;
    }
  }



  //セーブ
  public void Save(){
    // Plain values are copied, but arrays such as itemLevel are assigned by reference, so saveData
    // and the live fields then share the same array objects.
    saveData.totalSyatikuPoint = totalSyatikuPoint;
    saveData.syatikuPoint = syatikuPoint;
    saveData.tapSyatikuPoint = tapSyatikuPoint;
    saveData.autoSyatikuPoint = autoSyatikuPoint;
    saveData.syatikuGage = syatikuGage;
    saveData.itemLevel = itemLevel;
    saveData.tapCount = tapCount;
    saveData.playTime = playTime;
    saveData.splitCount =splitCount;
    saveData.storyFlgArray = storyFlgArray;
    saveData.replayStoryFlgArray = replayStoryFlgArray;
    saveData.syachoFirstFlg = syachoFirstFlg;
    saveData.syatikuSprit = syatikuSprit;
    saveData.syachoCount = syachoCount;
    saveData.storyProgress = storyProgress;
    saveData.lastTime = lastTime;
    saveData.appliEndFlg = appliEndFlg;
    saveData.spritBonusSyatikuPSec =  spritBonusSyatikuPSec;
    saveData.spritBonusTap = spritBonusTap;
    saveData.spritBonusHoutiTime =  spritBonusHoutiTime;
    saveData.reviewFlg = reviewFlg;
    // FileController.save stores the record under its fixed key and flushes PlayerPrefs.
    file.save (saveData);
  }

  //新規データ生成
  public void New(){
    // A fresh SaveData supplies the starting values, such as tapSyatikuPoint 1 and zeroed arrays
    // of fixed lengths.
    saveData = new SaveData ();

    totalSyatikuPoint = saveData.totalSyatikuPoint;
    syatikuPoint = saveData.syatikuPoint;
    tapSyatikuPoint = saveData.tapSyatikuPoint;
    autoSyatikuPoint = saveData.autoSyatikuPoint;
    syatikuGage = saveData.syatikuGage;
    itemLevel = saveData.itemLevel;
    tapCount = saveData.tapCount;
    playTime = saveData.playTime;
    splitCount = saveData.splitCount;
    storyFlgArray = saveData.storyFlgArray;
    replayStoryFlgArray = saveData.replayStoryFlgArray;
    syachoFirstFlg = saveData.syachoFirstFlg;
    syatikuSprit = saveData.syatikuSprit;
    syachoCount = saveData.syachoCount;
    storyProgress = saveData.storyProgress;
    lastTime = saveData.lastTime;
    appliEndFlg = saveData.appliEndFlg;
    spritBonusSyatikuPSec =  saveData.spritBonusSyatikuPSec;
    spritBonusTap = saveData.spritBonusTap;
    spritBonusHoutiTime =  saveData.spritBonusHoutiTime;
    reviewFlg = saveData.reviewFlg;
  }

  //ロード
  public void Load(){
    // file.load returns null when nothing was saved, and the defaults of a new record are used
    // instead, the same values New produces.
    saveData = file.load ();
    if (saveData == null) {
      saveData = new SaveData ();
    }

    totalSyatikuPoint = saveData.totalSyatikuPoint;
    syatikuPoint = saveData.syatikuPoint;
    tapSyatikuPoint = saveData.tapSyatikuPoint;
    autoSyatikuPoint = saveData.autoSyatikuPoint;
    syatikuGage = saveData.syatikuGage;
    itemLevel = saveData.itemLevel;
    tapCount = saveData.tapCount;
    playTime = saveData.playTime;
    splitCount = saveData.splitCount;
    storyFlgArray = saveData.storyFlgArray;
    replayStoryFlgArray = saveData.replayStoryFlgArray;
    syachoFirstFlg = saveData.syachoFirstFlg;
    syatikuSprit = saveData.syatikuSprit;
    syachoCount = saveData.syachoCount;
    storyProgress = saveData.storyProgress;
    // GameManager's pause handler sets lastTime to the moment the app was paused, just before it
    // saves.
    lastTime = saveData.lastTime;
    appliEndFlg = saveData.appliEndFlg;
    spritBonusSyatikuPSec =  saveData.spritBonusSyatikuPSec;
    spritBonusTap = saveData.spritBonusTap;
    spritBonusHoutiTime =  saveData.spritBonusHoutiTime;
    reviewFlg = saveData.reviewFlg;
  }
}
