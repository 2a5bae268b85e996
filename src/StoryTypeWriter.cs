/*
 * Reveals story text one character at a time and steps through pages. initMessage must supply the
 * page array before StartMessage or StartPrologue. StartMessage splits a page on ':'. An "effect"
 * page runs at once and chains to the next page, an "end" page hands control back to StoryManager,
 * and any other page is a line of dialogue that sets the name, portraits and text colour. Update
 * types the text unless a flash, background or fade effect flag is set, then pulses the arrow.
 * Taps through NextStep/PushMsgBox either finish the current line or advance, and after the last
 * page call StoryEndProcess.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoryTypeWriter : MonoBehaviour {

    private const float SKIP_TIME = 0.1f;
    public GameObject story;
    /// <summary>
    /// Pages of the current story; part is the index of the page being shown.
    /// </summary>
    private string[] messageAry;
    private int part;
    /// <summary>
    /// Text being revealed; it holds the raw page until StartMessage replaces it with the text
    /// field.
    /// </summary>
    private string allText;
    public Text nameTxt;
    public Text text;
    /// <summary>
    /// Accumulates frame time; one character is added each time it reaches stringTime seconds.
    /// </summary>
    float timer = 0;
    public float stringTime;
    public GameObject msgArrow;

    //キャラクター画像
    public GameObject chara_1;
    public GameObject chara_2;

    //フラッシュ画像
    public GameObject flash;
    public Image flashImg;

    //暗転画像
    public GameObject fade;
    public Image fadeImg;

    /// <summary>
    /// Count of characters the next tick will show; typing ends once it exceeds allText.Length.
    /// </summary>
    private int charIndex = 0;
    private bool typewriteFlg;
    private bool arrowFlg;
    public bool skipFlg = false;
    private float skipTimer= 0;
    private GameManager gameManager;

    /// <summary>
    /// Set by flash, bg and fade effects. Update does nothing while any is true, and each is
    /// cleared by HideFlash, ChangeBgFadeIn or FadeProc respectively.
    /// </summary>
    private bool flashFlg;
    private bool bgChangeFlg;
    private bool fadeFlg;

    /// <summary>
    /// Chooses which StoryManager receives the end call; it is set only in StartPrologue and never
    /// cleared in this class.
    /// </summary>
    private bool prologueFlg;

    private void Awake()
    {
        // Awake runs during Instantiate, so gameManager is ready before StoryManager can start a
        // page.
        this.gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        this.typewriteFlg = false;

    }

    public void initMessage(string[] msgText)
    {
        this.messageAry = msgText;
        this.part = 0;
    }

    public void StartMessage()
    {
        // An effect page reads effect:kind:arg[:sprite], e.g. "effect:show:chara_1:pose" activates
        // chara_1 with sprite story/pose.
        allText = messageAry[part];
        string[] messageSplitTmp = allText.Split(':');
        // Effect pages use no tap: part advances and StartMessage recurses, so consecutive effects
        // all run in one call. An effect page must therefore be followed by another page, such as
        // an "end" page.
        if (messageSplitTmp[0] == "effect")
        {
            switch (messageSplitTmp[1])
            {
                case "show":
                    GameObject target;
                    // Any target other than "chara_1" selects chara_2.
                    if (messageSplitTmp[2] == "chara_1")
                    {
                        target = this.chara_1;
                    }
                    else
                    {
                        target = this.chara_2;
                    }
                    // The fourth field is optional; when it is missing or empty the portrait keeps
                    // its current sprite.
                    if (messageSplitTmp.Length > 3 && messageSplitTmp[3] != string.Empty)
                    {
                        target.GetComponent<Image>().sprite = Resources.Load<Sprite>("story/" + messageSplitTmp[3]);
                    }
                    target.SetActive(true);
                    break;
                case "hide":
                    // Here the third field is used as a tag, and only an active object with that
                    // tag is found.
                    GameObject.FindGameObjectWithTag(messageSplitTmp[2]).SetActive(false);
                    break;

                case "flash":
                    this.flashFlg = true;
                    this.FlashStart();
                    break;

                case "bg":
                    this.bgChangeFlg = true;
                    // A third field of "home" moves home, any other non-empty value moves to the
                    // company, and an empty one only fades.
                    StartCoroutine(this.ChangeBgFadeOut(messageSplitTmp[2]));
                    break;

                case "fade":
                    this.fadeFlg = true;
                    // The third field is the grey level of the overlay, e.g. "effect:fade:1" fades
                    // through white and "effect:fade:0" through black.
                    StartCoroutine(this.FadeProc(float.Parse(messageSplitTmp[2])));
                    break;
            }

            part += 1;
            this.StartMessage();
            return;
        }
        else if (messageSplitTmp[0] == "end")
        {
            // An "end" page stops at once and ignores any pages after it.
            if (prologueFlg)
            {
                story.GetComponent<StoryManager>().StoryEndProcess();
            }
            else
            {
                GameObject.FindGameObjectWithTag("StoryEnd").GetComponent<StoryManager>().StoryEndProcess();
            }

            return;
        }

        // Dialogue is name:speaker:sprite:colour:text, or name:none_1:colour:text to leave the
        // portraits alone. Because of the split on ':', a text containing a colon loses everything
        // after it.
        nameTxt.text = messageSplitTmp[0];
        if (messageSplitTmp[1] != "none_1")
        {
            GameObject target;
            GameObject target2;
            if (messageSplitTmp[1] == "chara_1")
            {
                target = this.chara_1;
                target2 = this.chara_2;
            }
            else
            {
                target = this.chara_2;
                target2 = this.chara_1;
            }

            // The speaking portrait keeps full brightness and the other is dimmed to half grey.
            target.GetComponent<Image>().color = new Color(1, 1, 1);
            target.GetComponent<Image>().sprite = Resources.Load<Sprite>("story/" + messageSplitTmp[2]);
            target2.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
            // A colour field of "0" gives black text; any other value gives blue (0.12, 0.56,
            // 1.0).
            if (messageSplitTmp[3] == "0")
            {
                text.color = new Color(0.0f,0.0f, 0.0f);
            }
            else
            {
                text.color = new Color(0.12f, 0.56f, 1.0f);
            }
            allText = messageSplitTmp[4];
        }
        else
        {
   
            if (messageSplitTmp[2] == "0")
            {
                text.color = new Color(0.0f, 0.0f, 0.0f);
            }
            else
            {
                text.color = new Color(0.12f, 0.56f, 1.0f);
            }
            allText = messageSplitTmp[3];
        }

        text.text = string.Empty;
        charIndex = 0;
        typewriteFlg = true;
        arrowFlg = false;
        // The arrow is hidden by zero alpha rather than deactivated, so FadeArrow can bring it
        // back.
        msgArrow.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    /// <summary>
    /// Shows the whole page as plain text with no field parsing; setting prologueFlg sends the end
    /// call to the story field.
    /// </summary>
    public void StartPrologue()
    {
        allText = messageAry[part];
        text.text = string.Empty;
        charIndex = 0;
        prologueFlg = true;
        typewriteFlg = true;
        arrowFlg = false;
        msgArrow.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if(this.bgChangeFlg || this.flashFlg || this.fadeFlg)
        {
            return;
        }

        if (typewriteFlg)
        {
            timer += Time.deltaTime;

            // At most one character is added per frame. With stringTime 0.05 and a 20-character
            // text, Substring shows 0 to 20 characters and typing ends after 21 ticks, about 1.05
            // s.
            if (timer >= stringTime)
            {
                timer = 0;
                text.text = allText.Substring(0, charIndex);
                charIndex++;
            }

            // When finished, a looping ping-pong tween calls FadeArrow with 0–1 over 1 s. While
            // still typing, iTween.Stop halts every tween on this object; the flash and fade
            // tweens are not reached because their flags return earlier.
            if (charIndex > allText.Length)
            {
                typewriteFlg = false;
                Hashtable ht = new Hashtable();
                ht.Add("from", 0f);
                ht.Add("to", 1f);
                ht.Add("easetype", iTween.EaseType.easeInOutQuad);
                ht.Add("time", 1f);
                ht.Add("onupdate", "FadeArrow");
                ht.Add("looptype", iTween.LoopType.pingPong);
                iTween.ValueTo(gameObject, ht);
            }
            else
            {
                iTween.Stop(gameObject);
                msgArrow.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }            
        }
    }

    /// <summary>
    /// Called by name as iTween's onupdate handler.
    /// </summary>
    private void FadeArrow(float value)
    {
        msgArrow.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, value);
    }

    /// <summary>
    /// Taps are ignored while skipFlg is true.
    /// </summary>
    public void NextStep()
    {
        if (!this.skipFlg)
        {
            PushMsgBox();
        }
    }


    public void PushMsgBox()
        //メッセージボックスを押したら
    {
        // A tap mid-line sets charIndex to Length − 1, so the next two ticks show all but the last
        // character and then the full text, e.g. 10 characters shows 9 and then 10. A tap when
        // charIndex already equals Length counts as finished and advances.
        if (typewriteFlg && charIndex != allText.Length)
            //表示中に押したとき
        {
            charIndex = allText.Length - 1;
        }
        else
        {
            arrowFlg = true;
            part += 1;
            // Past the last page the end call goes to StoryManager, and part is left beyond the
            // array.
            if (part >= messageAry.Length)
            {
                if (prologueFlg)
                {
                    story.GetComponent<StoryManager>().StoryEndProcess();
                }
                else
                {
                    GameObject.FindGameObjectWithTag("StoryEnd").GetComponent<StoryManager>().StoryEndProcess();
                }
                return;
            }

            StartMessage();
        }
    }

    /// <summary>
    /// The flash rises to full alpha in 0.02 s, then FlashEnd drops it back in 0.02 s and HideFlash
    /// clears flashFlg, so typing pauses only briefly.
    /// </summary>
    private void FlashStart()
    {
        this.flash.SetActive(true);
        Hashtable ht = new Hashtable();
        ht.Add("from", 0f);
        ht.Add("to", 1f);
        ht.Add("time", 0.02f);
        ht.Add("onupdate", "ChangeAlpha");
        ht.Add("easetype", iTween.EaseType.easeInOutQuad);
        ht.Add("oncomplete", "FlashEnd");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, ht);
    }

    private void FlashEnd()
    {
        Hashtable ht = new Hashtable();
        ht.Add("from", 1f);
        ht.Add("to", 0f);
        ht.Add("time", 0.02f);
        ht.Add("onupdate", "ChangeAlpha");
        ht.Add("easetype", iTween.EaseType.easeInOutQuad);
        ht.Add("oncomplete", "HideFlash");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, ht);
    }

    private void ChangeAlpha(float value)
    {
        this.flashImg.color = new Color(this.flashImg.color.r, this.flashImg.color.g, this.flashImg.color.b, value);
    }

    private void HideFlash()
    {
        this.flashFlg = false;
        this.flash.SetActive(false);
    }

    /// <summary>
    /// Starts from transparent black, fades to opaque in 1 s, switches the scene, waits 0.5 s, then
    /// fades back in 1 s; typing stays paused about 2.5 s until ChangeBgFadeIn clears bgChangeFlg.
    /// </summary>
    public IEnumerator ChangeBgFadeOut(string bg)
    {
        this.fadeImg.color = new Color(0f, 0f, 0f, 0f);
        this.FadeOut(1f);
        yield return new WaitForSeconds(1.0f);
        if(!bg.Equals(string.Empty))
        {
            if (bg == "home")
            {
                this.gameManager.MoveHome();
            }
            else
            {
                this.gameManager.MoveCompany();            
            }
        }
        
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(this.ChangeBgFadeIn());
    }

    /// <summary>
    /// Activates the overlay itself; FadeIn assumes it is already active.
    /// </summary>
    private void FadeOut(float fadeTime)
    {
        this.fade.SetActive(true);
        Hashtable ht = new Hashtable();
        ht.Add("from", 0f);
        ht.Add("to", 1f);
        ht.Add("time", fadeTime);
        ht.Add("onupdate", "BgFade");
        ht.Add("easetype", iTween.EaseType.easeInOutQuad);
        iTween.ValueTo(this.gameObject, ht);
    }

    private IEnumerator ChangeBgFadeIn()
    {
        this.FadeIn(1f);
        yield return new WaitForSeconds(1.0f);
        this.bgChangeFlg = false;
        this.HideFade();
    }

    private void FadeIn(float fadeTime)
    {
        Hashtable ht = new Hashtable();
        ht.Add("from", 1f);
        ht.Add("to", 0f);
        ht.Add("time", fadeTime);
        ht.Add("onupdate", "BgFade");
        ht.Add("easetype", iTween.EaseType.easeInOutQuad);
        iTween.ValueTo(this.gameObject, ht);
    }

    /// <summary>
    /// Keeps the overlay's colour and changes only its alpha.
    /// </summary>
    private void BgFade(float value)
    {
        this.fadeImg.color = new Color(this.fadeImg.color.r, this.fadeImg.color.g, this.fadeImg.color.b, value);
    }

    private void HideFade()
    {
        this.fade.SetActive(false);
    }

    /// <summary>
    /// Sets the overlay to grey level color at zero alpha, fades it out over 1.5 s and in over 1.5
    /// s, for 3 s in total. When StoryManager calls this with 0, fadeFlg was never set, so typing
    /// is not paused by it.
    /// </summary>
    public IEnumerator FadeProc(float color)
    {
        this.fadeImg.color = new Color(color, color, color, 0f);
        this.FadeOut(1.5f);
        yield return new WaitForSeconds(1.5f);
        this.FadeIn(1.5f);
        yield return new WaitForSeconds(1.5f);
        this.fadeFlg = false;
        this.HideFade();
    }
}
