/*
 * Sets up the home view: it picks character sprites and a background from the story flags, then
 * moves the tap button and point display under its own home transform. MoveTap reverses this on
 * the way back to the office. It hands both parts back to their office parents, slides this object
 * to x -480 and the tap area to x 0 over one second, then destroys this object. GameManager finds
 * it by the name set in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour {


  //娘
  public GameObject musume;
  //妻
  public GameObject tuma;
  //本人
  public GameObject chara;
  //親オブジェクトの場所
  public Transform home;
  //家のBG
 	public Image homeBg;


  //表示するスプライト
  private Sprite[] musumeSprite;
  private Sprite[] tumaSprite;
  private Sprite[] charaSprite;

  //ゲームデータ
  private GameData gameData;

  //タップボタンとポイント表示パーツ
  private Transform tapBtn;
  private Transform pointPlace;

  /// <summary>
  /// GameData is fetched in Awake so it is ready before Start calls SetCharactorSprite.
  /// </summary>
  void Awake(){
    gameData  = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData>();
  }

  // Use this for initialization
  void Start () {
    name = "home";
    SetCharactorSprite();

    SetHomeBg ();

    tapBtn = GameObject.FindGameObjectWithTag("TapBtn").transform;
    pointPlace = GameObject.FindGameObjectWithTag("PointPlace").transform;

    // Moving both parts under home makes them travel and show with the home view while it is up.
    tapBtn.SetParent (home);
    pointPlace.SetParent (home);

    // Vector2 converts to a Vector3 with z 0, so both parts sit at the origin of their new parent.
    tapBtn.localPosition = Vector2.zero;
    pointPlace.localPosition = Vector2.zero;

  }


  //ストーリー進行状況に合わせてスプライトを変更
  public void SetCharactorSprite(){
    //娘
    if(gameData.storyFlgArray[8]){
      // Later flags win: flag 8 picks musume_2 even when flag 5 is also set.
      musumeSprite = Resources.LoadAll<Sprite>("musume/musume_2");
    }else if(gameData.storyFlgArray[5]){
      musumeSprite = Resources.LoadAll<Sprite>("musume/musume_1");
    }else{
      musumeSprite = Resources.LoadAll<Sprite>("musume/musume_0");
    }
    //妻
    if(gameData.storyFlgArray[8]&&!gameData.storyFlgArray[14]){
      // The wife and employee sprites change together, and only while flag 8 is set and flag 14 is
      // not.
      tumaSprite = Resources.LoadAll<Sprite>("tuma/tuma_1");
      charaSprite = Resources.LoadAll<Sprite>("home_chara/home_chara_1");
    }else{
      tumaSprite = Resources.LoadAll<Sprite>("tuma/tuma_0");
      charaSprite = Resources.LoadAll<Sprite>("home_chara/home_chara_0");
    }

    // LoadAll returns every sprite under the path and the first is shown, so each path must hold
    // at least one sprite.
    musume.GetComponent<Image>().sprite = musumeSprite[0];
    tuma.GetComponent<Image>().sprite = tumaSprite[0];
    chara.GetComponent<Image>().sprite = charaSprite[0];

    // After flag 12 the daughter is hidden, and the wife stays hidden until flag 14 brings her
    // back.
    if(gameData.storyFlgArray[12]){
      musume.SetActive(false);
      if(!gameData.storyFlgArray[14]){
        tuma.SetActive(false);
      }else{
        tuma.SetActive(true);
      }
    }
  }
	public void SetHomeBg(){
		// Background 1 covers the same span in which the wife is hidden: flag 12 set and flag 14
		// not.
		if (gameData.storyFlgArray [12] && !gameData.storyFlgArray [14]) {
			homeBg.sprite = Resources.Load<Sprite>("home/home_bg_1");
		} else {
			homeBg.sprite = Resources.Load<Sprite>("home/home_bg_0");
		}
	}

  //タップとか移動
  public void MoveTap(GameObject tapObj){
    // Both parts go back to their office parents before the slide, so they move with the tap area
    // rather than with this object.
    tapBtn.SetParent(GameObject.FindGameObjectWithTag("TapPlace").transform);
    pointPlace.SetParent(GameObject.FindGameObjectWithTag("Tap").transform);

    tapBtn.localPosition = Vector2.zero;
    pointPlace.localPosition = Vector2.zero;

    Hashtable hash = new Hashtable ();
    hash.Add ("x", -480f);
    hash.Add ("time", 1f);
    hash.Add ("isLocal", true);
    iTween.MoveTo (gameObject, hash);
    Hashtable hash2 = new Hashtable ();
    hash2.Add ("x", 0f);
    hash2.Add ("time", 1f);
    hash2.Add ("isLocal", true);
    iTween.MoveTo (tapObj, hash2);
    // The one-second delay matches the tween time, so the object is destroyed just as its slide
    // ends.
    Invoke ("DestroyObj",1);
  }
  private void DestroyObj(){
    Destroy (gameObject);
  }
}
