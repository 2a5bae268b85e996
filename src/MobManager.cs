/*
 * Animates a background figure on a UI Image with a fukidasi object and text, using the same
 * stay/move frame cycling as the main character but with sprites from the mob_32 sheet. Its walks
 * go to one fixed local point (moveX, moveY), and MoveCharactor picks at random among an x-only
 * walk, a y-only walk, or a two-leg walk in either order. When a walk ends in ChangeStay, the
 * object hides itself, calls RemoveEnd on the StoryManager tagged StoryEnd, and returns to the
 * position recorded in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MobManager : MonoBehaviour
{
	private enum CHARA_STAT : int
	{
		MOVE = 0,
		STAY,
	}

	private enum MOVE_STAT : int
	{
		UP = 0,
		DOWN,
		LEFT,
		RIGHT,
	}

	private string[] fukidasiContent = new string[] {
		"しんどいっす…",
		"もうだめだ…",
		"かえりたい…",
	};

	private string charaPath = "mob/";
	
	private string[] moveUpName = new string[] {
				"mob_32_10",
				"mob_32_9",
				"mob_32_11",
				"mob_32_9"
			};
	private string[] moveDownName = new string[] {
				"mob_32_1",
				"mob_32_0",
				"mob_32_2",
				"mob_32_0"
			};
	private string[] moveLeftName = new string[] {
				"mob_32_4",
				"mob_32_3",
				"mob_32_5",
				"mob_32_3"
			};
	private string[] moveRightName = new string[] {
				"mob_32_7",
				"mob_32_6",
				"mob_32_8",
				"mob_32_6"
			};

	const int MOVE_SPEED = 150;
	//上から //下から、、、どっちか決める
	float moveX = -23;
	//右から　左から、、、どっちか決める
	float moveY = 351;

	/// <summary>
	/// Holds the local x and y captured in Start. ChangeStay restores them so every later walk
	/// begins from the same spot.
	/// </summary>
	float[] initPosi = new float[2];

	//表示時間
	float statTime = 5f;
	//画像切り替え時間
	float spriteChangeTime = 1f;

	public Image charaImg;
	public GameObject fukidasi;
	public Text fukidasiText;
	
	private Sprite[] moveUp;
	private Sprite[] moveDown;
	private Sprite[] moveLeft;
	private Sprite[] moveRight;

	private CHARA_STAT charaStat;
	private MOVE_STAT moveStat;

	private float statTimeCount;
	private float spriteChangeTimeCount;

	private int moveSpriteNo;

	private bool moveFlg;
	private bool talkFlg;

	// Use this for initialization
	void Start ()
	{
		initPosi [0] = transform.localPosition.x;
		initPosi [1] = transform.localPosition.y;
		
		charaStat = CHARA_STAT.STAY;
		SetSprite ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (charaStat == CHARA_STAT.STAY) {
			charaImg.sprite = moveDown [1];

			statTimeCount += Time.deltaTime;

			if (statTimeCount >= statTime) {
				statTimeCount = 0;
			}
		}

		switch (charaStat) {
		case CHARA_STAT.MOVE:
			// Set on the first moving frame of a walk and cleared again in ChangeStay.
			if (!moveFlg) {
				moveFlg = true;
			}

			spriteChangeTimeCount += Time.deltaTime;

			// spriteChangeTime is 1 second here, so the walk frame changes once per second, slower
			// than the main character's.
			if (spriteChangeTimeCount >= spriteChangeTime) {
				spriteChangeTimeCount = 0;
				moveSpriteNo++;

				if (moveSpriteNo >= 4) {
					moveSpriteNo = 0;
				}

				switch (moveStat) {
				case MOVE_STAT.UP:
					charaImg.sprite = moveUp [moveSpriteNo];
					break;
				case MOVE_STAT.DOWN:
					charaImg.sprite = moveDown [moveSpriteNo];
					break;
				case MOVE_STAT.LEFT:
					charaImg.sprite = moveLeft [moveSpriteNo];
					break;
				case MOVE_STAT.RIGHT:
					charaImg.sprite = moveRight [moveSpriteNo];
					break;
				}
			}
			
			break;
		}

	}

	//スプライトをセットする
	private void SetSprite ()
	{
		// Slots are filled by matching names; any name missing from the sheet leaves a null sprite
		// in that slot.
		Sprite[] spArray = Resources.LoadAll<Sprite> (charaPath + "mob_32");

		//初期化
		moveUp = new Sprite[moveUpName.Length];
		moveDown = new Sprite[moveDownName.Length];
		moveLeft = new Sprite[moveLeftName.Length];
		moveRight = new Sprite[moveRightName.Length];

		for (int i = 0; i < spArray.Length; i++) {
			for (int j = 0; j < moveUpName.Length; j++) {
				if (spArray [i].name.Equals (moveUpName [j])) {
					moveUp [j] = spArray [i];
				}
				if (spArray [i].name.Equals (moveDownName [j])) {
					moveDown [j] = spArray [i];
				}
				if (spArray [i].name.Equals (moveLeftName [j])) {
					moveLeft [j] = spArray [i];
				}
				if (spArray [i].name.Equals (moveRightName [j])) {
					moveRight [j] = spArray [i];
				}
			}
		}
	}

	//作業状態、移動状態の切り替え
	private void ChangeStat ()
	{
		//AとかBとかが入ってる
		int statNo = Random.Range (0, System.Enum.GetNames (typeof(CHARA_STAT)).Length);

		charaStat = (CHARA_STAT)statNo;
	}

	//どっち方向に行くか
	private void MoveCharactor ()
	{
		// The integer overload of Random.Range excludes the upper bound, so no is 0, 1 or 2 with
		// equal odds. Case 2 then splits evenly, giving each two-leg order a 1-in-6 chance.
		int no = Random.Range (0, 3);

		switch (no) {
		case 0:
			MoveX (false);
			break;
		case 1:
			MoveY (false);
			break;
		case 2:
			int addNo = Random.Range (0, 2);

			if (addNo == 0) {
				MoveX (true);
			} else {
				MoveY (true);
			}
			break;
		}
	}

	/// <summary>
	/// Always targets the same x. moveYFlg only decides whether the walk continues with
	/// MoveY(false) or ends in ChangeStay.
	/// </summary>
	public void MoveX (bool moveYFlg)
	{	
		charaStat = CHARA_STAT.MOVE;

		// At or right of the target faces left, otherwise right.
		if (transform.localPosition.x >= moveX) {
			moveStat = MOVE_STAT.LEFT;
			charaImg.sprite = moveLeft [moveSpriteNo];
		} else {
			moveStat = MOVE_STAT.RIGHT;
			charaImg.sprite = moveRight [moveSpriteNo];
		}

		Hashtable moveParam = new Hashtable ();
		moveParam.Add ("x", moveX);
		moveParam.Add ("speed", MOVE_SPEED);
		moveParam.Add ("easeType", iTween.EaseType.easeInOutSine);
		moveParam.Add ("isLocal", true);

		if (moveYFlg) {
			moveParam.Add ("oncomplete", "MoveY");
			moveParam.Add ("oncompleteparams", false);
		} else {
			moveParam.Add ("oncomplete", "ChangeStay");
		}
		
		moveParam.Add ("oncompletetarget", this.gameObject);
		
		iTween.MoveTo (this.gameObject, moveParam);
	}

	/// <summary>
	/// With moveXFlg true, the walk continues with MoveX(false), so both orders of the two-leg walk
	/// finish at (-23, 351).
	/// </summary>
	public void MoveY (bool moveXFlg)
	{
		if (transform.localPosition.y >= moveY) {
			moveStat = MOVE_STAT.DOWN;
			charaImg.sprite = moveDown [moveSpriteNo];

		} else {
			moveStat = MOVE_STAT.UP;
			charaImg.sprite = moveUp [moveSpriteNo];
		}

		Hashtable moveParam = new Hashtable ();
		moveParam.Add ("y", moveY);
		moveParam.Add ("speed", MOVE_SPEED);
		moveParam.Add ("easeType", iTween.EaseType.easeInOutSine);
		moveParam.Add ("isLocal", true);

		if (moveXFlg) {
			moveParam.Add ("oncomplete", "MoveX");
			moveParam.Add ("oncompleteparams", false);
		} else {
			moveParam.Add ("oncomplete", "ChangeStay");
		}

		moveParam.Add ("oncompletetarget", this.gameObject);

		iTween.MoveTo (this.gameObject, moveParam);
	}

	/// <summary>
	/// Hides the fukidasi and clears talkFlg, then runs the same end-of-walk reset as a finished
	/// tween, which also deactivates this object.
	/// </summary>
	private void HideFukidasi ()
	{
		fukidasi.SetActive (false);
		talkFlg = false;

		ChangeStay ();
	}

	/// <summary>
	/// Deactivating the object stops its Update until it is activated again. The position is
	/// restored afterwards, so reactivation starts from the Start position. A StoryEnd-tagged
	/// object with a StoryManager must exist for RemoveEnd to be reached.
	/// </summary>
	private void ChangeStay ()
	{
		moveFlg = false;

		charaStat = CHARA_STAT.STAY;

		gameObject.SetActive (false);
		GameObject.FindGameObjectWithTag ("StoryEnd").GetComponent<StoryManager> ().RemoveEnd ();
		transform.localPosition = new Vector2 (initPosi [0], initPosi [1]);
	}
}
