/*
 * Runs one story episode from start to teardown. SetStoryData picks the localized row for the
 * story number. For stories other than 0 it adds the story prefab, switches the background through
 * GameManager and then starts StoryTypeWriter; story 0 starts the prologue text at once. When the
 * messages run out, StoryTypeWriter calls StoryEndProcess back, which logs the event and then
 * branches on the story number into a fade, a colleague removal or the ending sequence. Most of
 * those paths finish in DestroyStory, which shows at most one popup, records the story as seen and
 * restores the home scene. Whether gameData.replayStoryFlgArray[no] is already set decides both
 * whether fades run and whether this counts as a first viewing.
 */
using UnityEngine;
using System.Collections;

public class StoryManager : MonoBehaviour
{

		public GameObject storyPref;
		public StoryData storyData;
		public GameObject tapNext;

		public GameObject clearWindow;
		/// <summary>
		/// Row of storyData for the current language and story number; StoryBg, No, Message and
		/// StoryName are read from it.
		/// </summary>
		private StoryData.Param param;

		//復習画面
		public GameObject reviewWindowPerf;
    private GameData gameData;
		private GameManager gameManager;
    /// <summary>
    /// Story number, used to index storyFlgArray and replayStoryFlgArray and to pick the branch in
    /// StoryEndProcess.
    /// </summary>
    private int no;
    private bool replayFlg;

		/// <summary>
		/// True only when the story was started through SetStoryData, which makes DestroyStory's
		/// last fallback show a movie interstitial.
		/// </summary>
		private bool adsFlg;

    // Use this for initialization
    void Start ()
    {
				gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
				gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Fetches gameData and gameManager again because this can be called right after the object is
    /// instantiated, before Start has run, and the parameter lookup below needs gameData.
    /// </summary>
    public void SetStoryData(int storyNo, bool replay)
    {
				adsFlg = true;
        this.no = storyNo;
        this.replayFlg = replay;
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // The sheet is chosen by gameData.localizeLang and the row by storyNo, so either index
        // must exist in storyData or this throws.
        this.param = storyData.sheets[gameData.localizeLang].list[storyNo];
        if (storyNo != 0)
        {
            // Passing false keeps the prefab's local transform under this object. tapNext is then
            // replaced by the new instance's MessageWindow, overriding whatever was assigned in
            // the inspector.
            GameObject obj = Instantiate(storyPref, this.gameObject.transform, false);
            obj.name = "story";
            tapNext = GameObject.Find("StoryGroup").transform.FindChild("MessageWindow").gameObject;
            StartCoroutine(StoryReady());
        }
        else
        {
            // The prologue uses the tapNext already assigned in the inspector and runs no
            // background change or delay.
            this.StartMessage();
        }
    }

    /// <summary>
    /// Records the story number without starting any text, with replay and ads both off.
    /// </summary>
    public void SetNo(int storyNo)
    {
				adsFlg = false;
        this.no = storyNo;
        this.replayFlg = false;
    }

    /// <summary>
    /// A StoryBg of "home" moves to the home scene and any other value to the company. The message
    /// window is shown and text started only after a 0.1 s wait.
    /// </summary>
    private IEnumerator StoryReady()
    {
        if(this.param.StoryBg == "home")
        {
            this.gameManager.MoveHome();
        }
        else
        {
            this.gameManager.MoveCompany();
        }

        yield return new WaitForSeconds(0.1f);
        this.tapNext.SetActive(true);
        this.StartMessage();
    }

    public void StartMessage()
    {
        // A row whose No is 0 is shown as a single unparsed page through StartPrologue. Any other
        // row is split on newlines, and each line becomes one page that
        // StoryTypeWriter.StartMessage parses as a colon-separated command or line of dialogue.
        if(this.param.No == 0)
        {
            string[] message = new string[1];
            message[0] = this.param.Message;
            this.tapNext.GetComponent<StoryTypeWriter>().initMessage(message);
            this.tapNext.GetComponent<StoryTypeWriter>().StartPrologue();
        }
        else
        {
            string[] message = this.param.Message.Split('\n');
            this.tapNext.GetComponent<StoryTypeWriter>().initMessage(message);
            this.tapNext.GetComponent<StoryTypeWriter>().StartMessage();
        }

    }

    public void StoryEndProcess()
    {
				// On a first viewing the typewriter is disabled, which stops its Update while the
				// end transition runs; on later viewings it stays enabled.
				if(!this.gameData.replayStoryFlgArray[this.no]){
						this.tapNext.GetComponent<StoryTypeWriter>().enabled = false;
				}
        // A replay is logged every time, while a normal play is logged only when its replay flag
        // is not yet set, that is, on its first completion.
        if (replayFlg)
        {
            //アナリティクス処理
            if (GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogEvent("リプレイ", param.StoryName);
            }
        }
        else
        {
            //アナリティクス処理
            if (!this.gameData.replayStoryFlgArray[this.no] && GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogEvent("ストーリー", param.StoryName);
            }
        }

        // Stories 5, 8, 12 and 14 are milestones: outside a replay they set storyProgress to 1, 2,
        // 3 and 4, save, and refresh the speech balloon. Stories 2, 4, 5, 7, 8, 10 and 11 go
        // through RemoveColleague; 1, 3, 6, 9, 12 and 13 through StoryEnd. A number outside 0–14
        // matches no case and nothing ends.
        switch (this.no)
        {
            case 0:
                this.PrologueEnd();
                break;

            case 1:
								StartCoroutine(StoryEnd());
                break;

            case 2:
								StartCoroutine(RemoveColleague());
								break;

            case 3:
								StartCoroutine(StoryEnd());
                break;

            case 4:
								StartCoroutine(RemoveColleague());
								break;

						case 5:
								if (!replayFlg) gameData.storyProgress = 1;
						    gameData.Save();
                StartCoroutine(RemoveColleague());
            	  GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().UpdateFukidashiMessage();
		            break;

            case 6:
								StartCoroutine(StoryEnd());
                break;

						case 7:
								StartCoroutine(RemoveColleague());
								break;

						case 8:
								if (!replayFlg) gameData.storyProgress = 2;
						    gameData.Save();
                StartCoroutine(RemoveColleague());
            	  GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().UpdateFukidashiMessage();
                break;

            case 9:
								StartCoroutine(StoryEnd());
                break;

            case 10:
								StartCoroutine(RemoveColleague());
								break;

            case 11:
								StartCoroutine(RemoveColleague());
								break;

						case 12:
								if (!replayFlg) gameData.storyProgress = 3;
						    gameData.Save();
                StartCoroutine(StoryEnd());
           		  GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().UpdateFukidashiMessage();
            	  break;

            case 13:
								StartCoroutine(StoryEnd());
                break;

            case 14:
								if (!replayFlg) gameData.storyProgress = 4;
						    gameData.Save();
                // A replay of story 14 takes the ordinary StoryEnd path; only a non-replay play
                // runs EndingProc.
                StartCoroutine(replayFlg ? StoryEnd() : EndingProc());
             		GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().UpdateFukidashiMessage();
		            break;
        }
    }

    /// <summary>
    /// Ends the prologue without the popup, mob reset or home refresh done by DestroyStory. It
    /// destroys only this object, and the game state becomes SYACHO when a Syacho-tagged object
    /// exists, otherwise NORMAL.
    /// </summary>
    private void PrologueEnd()
    {
        if (!this.replayFlg)
        {
            this.gameData.storyFlgArray[this.no] = true;
            this.gameData.replayStoryFlgArray[this.no] = true;
            gameData.Save();
        }

        GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().SetFukidasiObj();

        if(GameObject.FindGameObjectWithTag("Syacho"))
        {
            gameManager.gameStat = GameManager.GAME_STAT.SYACHO;
        }
        else
        {
            gameManager.gameStat = GameManager.GAME_STAT.NORMAL;
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// fadeProc only waits on a first viewing, so on later viewings the state change and
    /// DestroyStory follow at once.
    /// </summary>
    public IEnumerator StoryEnd()
    {
        GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().SetFukidasiObj();
        yield return StartCoroutine(this.fadeProc());
        if (GameObject.FindGameObjectWithTag("Syacho"))
        {
            gameManager.gameStat = GameManager.GAME_STAT.SYACHO;
        }
        else
        {
            gameManager.gameStat = GameManager.GAME_STAT.NORMAL;
        }

        DestroyStory();
    }

    /// <summary>
    /// On a first non-replay viewing this fades, moves to the company, waits 1 s and removes the
    /// mob at index (Mob-tagged object count − 1), e.g. 5 mobs gives index 4; it calls no
    /// DestroyStory itself. A repeat non-replay viewing goes straight to RemoveEnd. A replay ends
    /// through StoryEnd and reopens the replay list 1.5 s later.
    /// </summary>
    private IEnumerator RemoveColleague()
    {
        if (!this.replayFlg)
        {
            if (!gameData.replayStoryFlgArray[no])
            {
                yield return StartCoroutine(this.fadeProc());
                this.gameManager.MoveCompany();
                yield return new WaitForSeconds(1.0f);
                StartCoroutine(this.gameManager.RemoveMob(GameObject.FindGameObjectsWithTag("Mob").Length - 1));
            }
            else
            {
                this.RemoveEnd();
            }
        }
        else
        {
            this.Invoke("ShowReplayWindow", 1.5f);
            StartCoroutine(StoryEnd());
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it stops the replay list from reopening.
    /// </summary>
    private void ShowReplayWindow()
    {
        GameObject.Find("ReplayStoryWinow").transform.Find("ReplayStoryGroup").gameObject.SetActive(true);
    }

    /// <summary>
    /// After the fade it sets the ENDING state, shows every mob, zeroes the three point totals and
    /// removes any Syacho before the shared teardown.
    /// </summary>
    public IEnumerator EndingProc()
    {
				yield return StartCoroutine(this.fadeProc());
        gameManager.gameStat = GameManager.GAME_STAT.ENDING;
				this.gameManager.ShowAllMob();
        GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().SetFukidasiObj();

        gameData.syatikuPoint = 0;
        gameData.tapSyatikuPoint = 0;
        gameData.autoSyatikuPoint = 0;

        if(GameObject.FindGameObjectWithTag("Syacho"))
        {
            Destroy(GameObject.FindGameObjectWithTag("Syacho"));
        }

        DestroyStory();
    }

    /// <summary>
    /// Runs only on a first viewing. It starts a black (0f) fade of 1.5 s out and 1.5 s in, hides
    /// StoryGroup at the 1.5 s mark when the overlay has reached full opacity, and returns after 3
    /// s in all. On later viewings it returns at once.
    /// </summary>
    private IEnumerator fadeProc()
    {
        if (!gameData.replayStoryFlgArray[no])
        {
            StartCoroutine(this.tapNext.GetComponent<StoryTypeWriter>().FadeProc(0f));
            yield return new WaitForSeconds(1.5f);
            GameObject.Find("StoryGroup").SetActive(false);
            yield return new WaitForSeconds(1.5f);
        }
    }

		/// <summary>
		/// Public so a removal finished elsewhere can end the story; it restores SYACHO or NORMAL
		/// state before the shared teardown.
		/// </summary>
		public void RemoveEnd(){
				if (GameObject.FindGameObjectWithTag("Syacho"))
				{
						gameManager.gameStat = GameManager.GAME_STAT.SYACHO;
				}
				else
				{
						gameManager.gameStat = GameManager.GAME_STAT.NORMAL;
				}

				this.DestroyStory();
		}

    /// <summary>
    /// Shows at most one popup, checked in order: the clear window, the review window for story 7,
    /// or an interstitial when adsFlg is set. It then marks the story seen outside a replay, resets
    /// mobs and the balloon, refreshes the home sprites and destroys the Story-tagged object.
    /// </summary>
    private void DestroyStory()
    {
				// replayStoryFlgArray[14] is tested here before it is set further down, so the
				// clear window appears only on the first non-replay completion of story 14.
				if(no == 14 && !replayFlg && !gameData.replayStoryFlgArray[14]){
						Instantiate(clearWindow, GameObject.Find("PopupPlace").transform, false);
				}else if(no == 7){
						// Story 7 never shows the interstitial; the review window appears only
						// while gameData.reviewFlg is false.
						if (!this.gameData.reviewFlg)
						{
								Instantiate(this.reviewWindowPerf);
						}
				}else if(this.adsFlg){
					GameObject.FindGameObjectWithTag("MovieInterstitial").GetComponent<MovieInterstitialManager>().ShowInterstitial();
				}

        if (!this.replayFlg)
        {
            this.gameData.storyFlgArray[this.no] = true;
            this.gameData.replayStoryFlgArray[this.no] = true;
            gameData.Save();
        }
        
				this.gameManager.InitMob();

        GameObject.Find("FukidasiPlace").GetComponent<FukidasiManager>().SetFukidasiObj();
        GameObject home = GameObject.Find("home");
        if (home)
        {
            home.GetComponent<HomeManager>().SetCharactorSprite();
            home.GetComponent<HomeManager>().SetHomeBg();
        }

        Destroy(GameObject.FindGameObjectWithTag("Story"));
    }
}
