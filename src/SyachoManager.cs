/*
 * Controls a wandering Syacho character. Start loads four-frame walk cycles from the sliced
 * syacho/syacho_32 sheet, opens the tutorial popup on a first appearance, counts and saves the
 * appearance, and begins one horizontal leg and then one vertical leg of iTween movement. While
 * moving, Update steps the walk frames. Once it stands still in the SYACHO state, timers show a
 * random balloon every 10 s and remove the character after 30–60 s. TapSyacho opens a reward
 * popup, and HideSyacho removes the character and returns the game to NORMAL.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SyachoManager : MonoBehaviour {

  /// <summary>
  /// Passed to iTween as a speed, so each leg's duration depends on its distance.
  /// </summary>
  private const int MOVE_SPEED = 20;
	public Image charaImg;
	public GameObject fukidasi;
	public Text fukidasiText;
	public GameObject syachoTutoOref;

	public GameObject syachoReward;
	public GameObject syachoMovieReward;

  //キャラクタ向きテーブル
  enum CHARA_STAT{
    MOVE, //動いている
    STAY //止まってる
  }

  enum MOVE_STAT{
    UP, //上向き
    DOWN, //下向き
    LEFT, //左向き
    RIGHT //右向き
  }

  Sprite[] moveUp;
  Sprite[] moveDown;
  Sprite[] moveLeft;
  Sprite[] moveRight;
  private string charaPath = "syacho/";

  /// <summary>
  /// Each cycle is step, stand, step, stand; index 1 is the standing frame, which ChangeStay reuses
  /// from moveDown.
  /// </summary>
  private string[] moveUpName = new string[]{"syacho_32_10", "syacho_32_9", "syacho_32_11", "syacho_32_9"};
  private string[] moveDownName = new string[]{"syacho_32_1", "syacho_32_0", "syacho_32_2", "syacho_32_0"};
  private string[] moveLeftName = new string[]{"syacho_32_4", "syacho_32_3", "syacho_32_5", "syacho_32_3"};
  private string[] moveRightName = new string[]{"syacho_32_7", "syacho_32_6", "syacho_32_8", "syacho_32_6"};

  /// <summary>
  /// Local-position ranges for random targets: x from −26 to 31, y from 184 to 262.
  /// </summary>
  private float[] moveX = new float[]{-26, 31};
  private float[] moveY = new float[]{184, 262};

  private float statTime = 5; //向きを変える確率をとる秒数
  private float statTimeCount;

  private float spriteChangeTime = 0.8f; //スプライトを変える秒数
  private float spriteChangeTimeCount;
  private int moveSpriteNo;

  //ステータス
  CHARA_STAT charaStat;
  MOVE_STAT moveStat;

  //歩いているか
  private bool moveFlg;
  private bool talkFlg;

  private GameManager gameManager;
  private GameData gameData;
  
  /// <summary>
  /// Lifetime is drawn once in Start; the deletion and talk timers advance only while the character
  /// stands in the SYACHO state.
  /// </summary>
  private float syachoDelTime;
  private float syachoDelTimer;
  private float syachoTalkTimer;
  private float syachoTalkTime = 10.0f;

  /// <summary>
  /// Set by a tap; afterwards Update freezes entirely while the game is in the STORY state.
  /// </summary>
  private bool tapFlg;

  private string[] fukidasiContent = new string[]
  {
    "この仕事やっといて",
    "栄養ドリンクの差し入れだよ",
    "スケジュール遅れてるよ！"
  };

	// Use this for initialization
	void Start ()
	{
	    this.gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
	    this.gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	    this.syachoDelTime = Random.Range(30f, 60f);
	    this.charaStat = CHARA_STAT.MOVE;
      this.moveStat = MOVE_STAT.DOWN;

    // スプライト登録
      this.SetSprite();

      // On a first appearance the state becomes SYACHO_TUTO. The timers below need SYACHO and
      // syachoFirstFlg, so they stay idle until other code changes both.
      if (!this.gameData.syachoFirstFlg)
      {
        this.gameManager.gameStat = GameManager.GAME_STAT.SYACHO_TUTO;
        Instantiate(this.syachoTutoOref, GameObject.Find("PopupPlace").transform, false);

      }


      // Incremented and saved on every appearance, so TapSyacho sees the count that includes this
      // one.
      this.gameData.syachoCount++;
      gameData.Save();
      // Starts the chain MoveX, then MoveY, then ChangeStay.
      this.MoveX(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (this.gameManager.gameStat == GameManager.GAME_STAT.STORY && this.tapFlg)
	    {
	        return;
	    }

	    if(this.charaStat == CHARA_STAT.MOVE)
      {
      // The walk frame advances every 0.8 s and wraps from 3 back to 0.
      this.spriteChangeTimeCount += Time.deltaTime;
         if(spriteChangeTimeCount >= spriteChangeTime)
         {
           this.spriteChangeTimeCount = 0;
           this.moveSpriteNo++;
           if(this.moveSpriteNo >= 4)
           {
             this.moveSpriteNo = 0;
           }

           switch(this.moveStat)
           {
             case MOVE_STAT.UP:
               this.charaImg.sprite = this.moveUp[this.moveSpriteNo];
               break;

             case MOVE_STAT.DOWN:
                  this.charaImg.sprite = this.moveDown[this.moveSpriteNo];
               break;

             case MOVE_STAT.LEFT:
                  this.charaImg.sprite = this.moveLeft[this.moveSpriteNo];
               break;

             case MOVE_STAT.RIGHT:
                  this.charaImg.sprite = this.moveRight[this.moveSpriteNo];
               break;
           }
         }
       }
        else
        {
            if (this.gameData.syachoFirstFlg && this.gameManager.gameStat == GameManager.GAME_STAT.SYACHO)
            {
                this.syachoDelTimer += Time.deltaTime;
                this.syachoTalkTimer += Time.deltaTime;
            }

            // Removal is checked before the balloon, so a character due for removal shows no last
            // balloon.
            if (this.syachoDelTimer >= this.syachoDelTime)
            {
                this.HideSyacho();
            }

            if (this.syachoTalkTimer >= this.syachoTalkTime)
            {
                this.syachoTalkTimer = 0;
                // Integer Random.Range excludes its upper bound, so one of the three lines is
                // chosen. The balloon hides after 2 s through HideFukidasi, called by name.
                this.fukidasiText.text = this.fukidasiContent[Random.Range(0, this.fukidasiContent.Length)];
                this.fukidasi.SetActive(true);
                this.Invoke("HideFukidasi", 2f);
            }
        }
  }

  /// <summary>
  /// A current x at or beyond the target faces LEFT, e.g. x 10 and target −5; an equal position
  /// also faces LEFT. The sprite switches at once to the current frame of the new direction.
  /// </summary>
  private void MoveX(bool moveYFlg)
  {
    //歩く分を取る.
    float moveDist = Random.Range(this.moveX[0], this.moveX[1]);

    //向きの判定
    if(this.transform.localPosition.x >= moveDist)
    {
      this.moveStat = MOVE_STAT.LEFT;
      this.charaImg.sprite = this.moveLeft[this.moveSpriteNo];
    }
    else
    {
      this.moveStat = MOVE_STAT.RIGHT;
      this.charaImg.sprite = this.moveRight[this.moveSpriteNo];
    }

    Hashtable ht = new Hashtable();
    ht.Add("x", moveDist);
    ht.Add("speed", MOVE_SPEED);
    ht.Add("easeType", iTween.EaseType.easeInOutQuad);
    ht.Add("isLocal", true);
    if(moveYFlg)
    {
      // The false parameter makes the following vertical leg end in ChangeStay instead of starting
      // another horizontal leg.
      ht.Add("oncomplete", "MoveY");
      ht.Add("oncompleteparams", false);
    }
    else
    {
      ht.Add("oncomplete", "ChangeStay");
    }
    ht.Add("oncompletetarget", gameObject);
    iTween.MoveTo(gameObject, ht);
  }

  /// <summary>
  /// A current y at or above the target faces DOWN, otherwise UP; the flag chooses between chaining
  /// MoveX or ending in ChangeStay.
  /// </summary>
  private void MoveY(bool moveXFlg)
  {
    //歩く分を取る.
    float moveDist = Random.Range(this.moveY[0], this.moveY[1]);

    if(this.transform.localPosition.y >= moveDist)
    {
      this.moveStat = MOVE_STAT.DOWN;
      this.charaImg.sprite = this.moveDown[this.moveSpriteNo];
    }
    else
    {
      this.moveStat = MOVE_STAT.UP;
      this.charaImg.sprite = this.moveUp[this.moveSpriteNo];
    }

    Hashtable ht = new Hashtable();
    ht.Add("y", moveDist);
    ht.Add("speed", MOVE_SPEED);
    ht.Add("easeType", iTween.EaseType.easeInOutQuad);
    ht.Add("isLocal", true);
    if(moveXFlg)
    {
      ht.Add("oncomplete", "MoveX");
      ht.Add("oncompleteparams", false);
    }
    else
    {
      ht.Add("oncomplete", "ChangeStay");
    }
    ht.Add("oncompletetarget", gameObject);
    iTween.MoveTo(gameObject, ht);
  }

  /// <summary>
  /// Re-applies the standing pose after the balloon closes.
  /// </summary>
  private void HideFukidasi()
  {
    this.fukidasi.SetActive(false);
    this.talkFlg = false;
    this.ChangeStay();
  }

  /// <summary>
  /// Only Start sets MOVE, so once this runs the character stays put and the timers in Update take
  /// over.
  /// </summary>
  private void ChangeStay()
  {
    this.moveFlg = false;
    this.charaImg.sprite = this.moveDown[1];
    this.charaStat = CHARA_STAT.STAY;
  }



  /// <summary>
  /// Public so the reward popup can dismiss the character. Destroy takes effect at the end of the
  /// frame, so the state change after it still runs.
  /// </summary>
  public void HideSyacho()
  {
    this.syachoDelTimer = 0;
    this.syachoTalkTimer = 0;
      Destroy(this.gameObject);
      this.gameManager.gameStat = GameManager.GAME_STAT.NORMAL;
  }

    /// <summary>
    /// Matches each sliced sprite to every slot whose name equals it, so a name listed twice, such
    /// as the standing frame, fills both slots; a name with no match leaves that slot null.
    /// </summary>
    private void SetSprite()
    {
        Sprite[] loadSprites = Resources.LoadAll<Sprite>(this.charaPath + "syacho_32");
        this.moveUp = new Sprite[this.moveUpName.Length];
        this.moveDown = new Sprite[this.moveDownName.Length];
        this.moveLeft = new Sprite[this.moveLeftName.Length];
        this.moveRight = new Sprite[this.moveRightName.Length];

        for(int i = 0; i < loadSprites.Length; i++)
        {
            for (int j = 0; j < this.moveUpName.Length; j++)
            {
                if (loadSprites[i].name.Equals(this.moveUpName[j]))
                {
                    this.moveUp[j] = loadSprites[i];
                }

                if (loadSprites[i].name.Equals(this.moveDownName[j]))
                {
                    this.moveDown[j] = loadSprites[i];
                }

                if (loadSprites[i].name.Equals(this.moveLeftName[j]))
                {
                    this.moveLeft[j] = loadSprites[i];
                }

                if (loadSprites[i].name.Equals(this.moveRightName[j]))
                {
                    this.moveRight[j] = loadSprites[i];
                }
            }
        }
    }

		/// <summary>
		/// An appearance count divisible by 3, e.g. 3, 6 or 9, opens the movie reward; any other
		/// count opens the plain reward.
		/// </summary>
		public void TapSyacho(){
				this.tapFlg = true;
				if(this.gameData.syachoCount % 3 == 0){
					Instantiate(this.syachoMovieReward, GameObject.Find("PopupPlace").transform, false);
				}else{
					Instantiate(this.syachoReward, GameObject.Find("PopupPlace").transform, false);
				}
		}
}
