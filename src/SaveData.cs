/*
 * A serializable record of every stored value, written by FileController and copied field by field
 * to and from GameData. The constructor sets the starting state: everything is zero or false
 * except tapSyatikuPoint, which starts at 1. The item levels, story flags and bonus tables get
 * arrays of fixed length.
 */
using System;

[System.Serializable]
public class SaveData  {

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

  public SaveData(){
    //初期化
    totalSyatikuPoint = 0;
    syatikuPoint = 0;
    tapSyatikuPoint = 1;
    autoSyatikuPoint = 0;
    syatikuGage =0;
    syatikuSprit = 0;
    syatikuGage = 0;
    // These lengths are fixed here. Code that reads storyFlgArray up to index 14 relies on the
    // length of 20 set below.
    itemLevel = new int[14];
    tapCount = 0;
    playTime = 0;
    splitCount =0;
    storyFlgArray = new bool[20];
    replayStoryFlgArray = new bool[20];
    syachoFirstFlg = false;
    syachoCount = 0;
    storyProgress = 0;
    appliEndFlg = false;
    spritBonusSyatikuPSec = new int[19];
    spritBonusTap = new int[6];
    spritBonusHoutiTime =  new int[5];
    reviewFlg = false;
  }
}
