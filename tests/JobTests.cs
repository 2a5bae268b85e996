/*
 * One test for each job of ../shared/SCOPE.md, through the scenes that example/ builds, the
 * console commands and the frame loop of the stand-in engine.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest
{
    /// <summary>
    /// Index 0 is the music source (test 1 finds the "main" clip there); the sources after it carry
    /// sound effects.
    /// </summary>
    private AudioSource[] Sources { get { return GameObject.Find("SoundManager").GetComponents<AudioSource>(); } }

    // Puts a save in place, then starts the program on it (the prologue already seen).
    private void StartWith(Action<GameData> change)
    {
        // Marking the prologue as seen and replayable makes the restarted program open straight on
        // the office. The change runs afterwards, so it can still override these two flags.
        Data.storyFlgArray[0] = true;
        Data.replayStoryFlgArray[0] = true;
        change(Data);
        // Restart saves before starting again, so the edited fields reach the new run only through
        // the save file.
        Restart();
    }

    [Fact] // 1
    public void StartLoadsTheSaveOpensTheOfficeAndPlaysThePrologue()
    {
        Assert.True(Active("GameManager"));
        Assert.True(Sources[0].isPlaying);
        Assert.Equal("main", Sources[0].clip.name);
        Assert.True(Active("Prologue(Clone)"));
        Assert.Equal(GameManager.GAME_STAT.STORY, Manager.gameStat);
        EndPrologue();
        Assert.True(Data.storyFlgArray[0]);
        Assert.Contains("Analytics event: ストーリー / 入社の日", output.ToString());
        Assert.False(Active("Prologue(Clone)"));
        Assert.Equal(GameManager.GAME_STAT.NORMAL, Manager.gameStat);
        // This starts again without the test's Save. The flag can only survive if the game saved
        // it itself when the prologue ended, and the prologue must then not play again.
        GameHost.Start();
        Assert.True(Data.storyFlgArray[0]);
        Assert.False(Active("Prologue(Clone)"));
    }

    [Fact] // 2
    public void TapPaysPointsWithAFloatingLabel()
    {
        // With two souls, one tap is expected to pay 3 points. The same 3 shows in the total, in
        // the tap count's points and on the floating "+3" label.
        StartWith(d => d.syatikuSprit = 2);
        Do("click Tap TapProc");
        Assert.Equal(3, Data.syatikuPoint);
        Assert.Equal(3, Data.totalSyatikuPoint);
        Assert.Equal(1, Data.tapCount);
        Assert.Equal("3", TextOf("SyatikuPtxt"));
        Assert.Equal("+3", TextOf("PointTxt"));
        float y = GameObject.Find("point").transform.localPosition.y;
        // The label is expected to drift upwards during the first 0.3 seconds and be gone before
        // 0.6 seconds have passed.
        Do("wait 0.3");
        Assert.True(GameObject.Find("point").transform.localPosition.y > y);
        Do("wait 0.3");
        Assert.False(Active("point"));
        GameHost.Start();
        Assert.Equal(3, Data.syatikuPoint);
    }

    [Fact] // 3
    public void SixTapsFillTheGaugeToFeverThatPaysTripleThenDrains()
    {
        // Starting the gauge at 99 means six taps fill it. The Slider stub clamps its value at
        // maxValue, so 100 here means full.
        StartWith(d => d.syatikuGage = 99);
        for (int i = 0; i < 6; i++) Do("click Tap TapProc");
        Assert.Equal(100, Get<Slider>("SyatikuGage").value);
        Assert.Equal("gage_fever", SpriteOf("Fill"));
        Do("click Tap TapProc");
        // The figures fit six filling taps of 1 point each and a fever tap of 3, the triple pay: 6
        // + 3 = 9.
        Assert.Equal(9, Data.syatikuPoint);
        // Fever is expected to still run after 9 seconds and to be over by 10.5 seconds, with the
        // gauge back at 0 and its normal sprite.
        Do("wait 9");
        Assert.True(Get<TapManager>("Tap").syatikuGageMaxFlg);
        Do("wait 1.5");
        Assert.False(Get<TapManager>("Tap").syatikuGageMaxFlg);
        Assert.Equal("gage_normal", SpriteOf("Fill"));
        Assert.Equal(0, Data.syatikuGage);
        Do("click Tap TapProc");
        // Once fever has drained, a tap pays 1 again: 9 + 1 = 10.
        Assert.Equal(10, Data.syatikuPoint);
    }

    [Fact] // 4
    public void IncomeIsPaidOnceASecond()
    {
        StartWith(d => { d.autoSyatikuPoint = 5; d.spritBonusSyatikuPSec[0] = 10; });
        // Frames step in 1/60 of a second, and RunFor stops just short of its end. Waiting 1.05
        // seconds leaves a margin so that the one-second payment has surely happened.
        Do("wait 1.05");
        // A per-second soul bonus of 10 (test 14 shows such a bonus as a factor of 1.1) turns an
        // income of 5 into 6 paid. A second payment brings the total to 12.
        Assert.Equal(6, Data.syatikuPoint);
        Assert.Equal("+6", TextOf("PointTxt"));
        Do("wait 1");
        Assert.Equal(12, Data.totalSyatikuPoint);
    }

    [Fact] // 5
    public void ItemPanelListsBoughtItemsAndTheNextUnknownOne()
    {
        StartWith(d => { d.itemLevel[0] = 1; d.syatikuPoint = 40; });
        // The item panel slides in within 1.1 seconds. It rests at y 0 when open and at -500 when
        // closed, as the Close step checks.
        Do("click UI OpenItem", "wait 1.1");
        Assert.Equal(0, GameObject.Find("Item").transform.localPosition.y);
        Assert.Equal("早めの出社", TextOf("ItemName"));
        Assert.Equal("Lv:1", TextOf("ItemLv"));
        Assert.Equal("33P", TextOf("BuySyatikuPoint"));
        Assert.Equal("+1SPS", TextOf("SyatikuPointPerSec"));
        // Item_1 is the next, unbought item, so its name stays hidden. At 40 points its 200P price
        // is out of reach, so its buy button is disabled.
        Transform next = GameObject.Find("Item_1").transform;
        Assert.Equal("？？？", next.Find("ItemName").GetComponent<Text>().text);
        Assert.Equal("200P", next.Find("BuySyatikuPoint").GetComponent<Text>().text);
        // GameObject.Find returns the first match in hierarchy order, which is item 0's BuyBtn.
        // Its 33P price is within the 40 points held.
        Assert.True(Get<Button>("BuyBtn").enabled);
        Assert.False(next.Find("BuyBtn").GetComponent<Button>().enabled);
        Do("click Item Close", "wait 1.1");
        Assert.Equal(-500, GameObject.Find("Item").transform.localPosition.y);
    }

    [Fact] // 6
    public void BuyingAnItemOncePlaysItsStoryAndHoldingBuysOnAndOn()
    {
        // The 25 starting points cannot buy the first level, but five taps of 1 raise them to 30,
        // which the purchase then spends to 0.
        StartWith(d => d.syatikuPoint = 25);
        Do("wait 0.1");
        Assert.False(Get<Button>("BuyBtn").enabled);
        for (int i = 0; i < 5; i++) Do("click Tap TapProc");
        Do("click Item_0 ButtonDown", "click Item_0 ButtonUp");
        Assert.Equal(0, Data.syatikuPoint);
        Assert.Equal(1, Data.autoSyatikuPoint);
        Assert.Equal(1, Data.itemLevel[0]);
        Assert.True(Active("Item_1"));
        // The first purchase is expected to start that item's story, whose speaker name appears
        // after a short wait.
        Do("wait 0.2");
        Assert.Equal("社長", TextOf("Name"));

        // StartWith edits the data the first part left behind, so item 0 is already at level 1.
        // Setting story flag 1 means no story interrupts the repeated buying.
        StartWith(d => { d.syatikuPoint = 1000; d.storyFlgArray[1] = true; });
        // Holding the button for 0.6 seconds is expected to buy more than one level. Buying goes
        // on while it is held and stops on ButtonUp, as the last wait shows no further level.
        Do("click Item_0 ButtonDown", "wait 0.6");
        int level = Data.itemLevel[0];
        Assert.True(level > 1);
        Do("wait 0.2", "click Item_0 ButtonUp");
        Assert.True(Data.itemLevel[0] > level);
        level = Data.itemLevel[0];
        Do("wait 0.2");
        Assert.Equal(level, Data.itemLevel[0]);

        // After a soul reset the seen story is not replayed, but its end is processed.
        StartWith(d => { d.itemLevel[0] = 0; d.storyFlgArray[1] = false; d.replayStoryFlgArray[1] = true; d.syatikuPoint = 30; });
        Do("click Item_0 ButtonDown", "click Item_0 ButtonUp", "wait 0.1");
        Assert.False(Active("story"));
        Assert.True(Data.storyFlgArray[1]);
    }

    [Fact] // 7
    public void StoryEndsWithAColleagueLeavingForGood()
    {
        StartWith(d => { });
        // The story is called directly, without buying anything. Its number 2 belongs to the
        // colleague who leaves.
        Manager.CallStory(2, false);
        Do("wait 0.2");
        Assert.True(Active("chara_2"));
        ReadStory();
        // About 4 seconds after the story ends, the leaving colleague is expected to speak. The
        // bubble sits 32 units above Mob6.
        Do("wait 4.1");
        Assert.Equal(GameObject.Find("Mob6").transform.localPosition.y + 32, GameObject.Find("Fukidasi").transform.localPosition.y);
        Assert.Contains(TextOf("FukidasiText"), new[] { "辞めてやる！", "もう無理だ！", "やってられるか！" });
        Do("wait 5");
        Assert.False(Active("Mob6"));
        Assert.True(Active("Mob5"));
        Assert.False(Active("story"));
        Assert.True(Data.storyFlgArray[2]);
        Assert.Equal(GameManager.GAME_STAT.NORMAL, Manager.gameStat);
        Assert.Contains("Video ad played (stand-in): MovieInterstitialCallback", output.ToString());
        // Starting again without the test's Save must still leave Mob6 away, so its departure is
        // kept in the game's own save.
        GameHost.Start();
        Assert.False(Active("Mob6"));
    }

    [Fact] // 8
    public void ReplayListsSeenStoriesAndChangesNoFlag()
    {
        StartWith(d => d.replayStoryFlgArray[1] = true);
        Do("click UI OpenReplayStory", "wait 0.1");
        // The replay list always holds 15 entries. Only story 1 has been seen, so only it shows
        // its title, and entry 2 shows the hidden name.
        Assert.Equal(15, GameObject.Find("ReplayStoryGroup").transform.childCount);
        Assert.Equal("期待の新人", GameObject.Find("StoryItem_1").transform.Find("StoryName").GetComponent<Text>().text);
        Assert.Equal("？？？", GameObject.Find("StoryItem_2").transform.Find("StoryName").GetComponent<Text>().text);
        Do("click StoryItem_2 ReplayStory");
        Assert.Contains("StoryItem_2 is off", output.ToString());
        Do("click StoryItem_1 ReplayStory", "wait 0.2");
        Assert.True(Active("story"));
        ReadStory();
        Assert.Contains("Analytics event: リプレイ / 期待の新人", output.ToString());
        Do("wait 3.5");
        Assert.False(Active("story"));
        // StartWith set only the replay flag for story 1. Replaying it must leave the story flag
        // false, proving replays write nothing back.
        Assert.False(Data.storyFlgArray[1]);
    }

    [Fact] // 9
    public void BossComesWithTheTutorialTalksAndLeaves()
    {
        // Without StartWith the fresh save is used, so the boss's first visit comes after the
        // prologue, about 5 seconds in, together with its tutorial.
        EndPrologue();
        Do("wait 5.1");
        Assert.True(Active("Syacho(Clone)"));
        Assert.Equal(GameManager.GAME_STAT.SYACHO_TUTO, Manager.gameStat);
        Do("click SyachoTuto(Clone) Close");
        Assert.True(Data.syachoFirstFlg);
        Assert.Equal(GameManager.GAME_STAT.SYACHO, Manager.gameStat);
        bool talked = false;
        // This polls for at most 160 half-second waits, that is 80 seconds, noting whether the
        // boss's speech bubble was ever shown before the boss left.
        for (int i = 0; i < 160 && Active("Syacho(Clone)"); i++)
        {
            Do("wait 0.5");
            talked |= Active("Syacho(Clone)") && GameObject.Find("Syacho(Clone)").transform.Find("Fukidasi").gameObject.activeSelf;
        }
        Assert.True(talked);
        Assert.False(Active("Syacho(Clone)"));
        Assert.Equal(GameManager.GAME_STAT.NORMAL, Manager.gameStat);
        // The next visit is expected 180 seconds later, so nothing appears after 179 seconds and
        // the boss is there after 180.1.
        Do("wait 179");
        Assert.False(Active("Syacho(Clone)"));
        Do("wait 1.1");
        Assert.True(Active("Syacho(Clone)"));
        Assert.Equal(2, Data.syachoCount);
    }

    [Fact] // 10
    public void TappingTheBossRewardsAndEveryThirdVisitOffersAVideo()
    {
        StartWith(d => { d.syachoFirstFlg = true; d.autoSyatikuPoint = 7; d.syachoCount = 1; });
        // Shortening the boss interval to 0.01 seconds brings a visit within the next 0.1-second
        // wait. Setting it back to 180 at once stops a further visit from arriving mid-test.
        Manager.SYATYO_TIME = 0.01f;
        Do("wait 0.1", "click Syacho(Clone) TapSyacho");
        Manager.SYATYO_TIME = 180;
        // The offered reward of 70P is ten times the income of 7 points set above.
        Assert.Equal("70P", TextOf("RewardTxt"));
        Do("click SyachoReward(Clone) Reward");
        Assert.Equal(70, Data.syatikuPoint);
        // Besides the points, taking the reward is expected to add 1 soul and 10 to the gauge.
        Assert.Equal(1, Data.syatikuSprit);
        Assert.Equal(10, Data.syatikuGage);
        Assert.False(Active("Syacho(Clone)"));

        Manager.SYATYO_TIME = 0.01f;
        Do("wait 0.1", "click Syacho(Clone) TapSyacho");
        Manager.SYATYO_TIME = 180;
        // The count started at 1, and two visits bring it to 3. The third visit is expected to
        // offer the video reward instead.
        Assert.Equal(3, Data.syachoCount);
        Do("wait 0.1");
        // The income is set to 0 so that the 1.1-second wait for the video adds no points of its
        // own. The change is then exactly the video reward, 7 × 150 = 1050.
        Data.autoSyatikuPoint = 0;
        double before = Data.syatikuPoint;
        Do("click SyachoMovieReward PlayMovie");
        Assert.True(SoundManager.Instance.volume.Mute);
        Do("wait 1.1");
        Assert.False(SoundManager.Instance.volume.Mute);
        Assert.Equal(before + 7 * 150, Data.syatikuPoint);
        // The soul count after the video may be anything from 11 to 51. The reward is not checked
        // to one value.
        Assert.InRange(Data.syatikuSprit, 11, 51);
        Assert.False(Active("SyachoMovieReward"));
        Assert.False(Active("Syacho(Clone)"));
    }

    [Fact] // 11
    public void EveningTakesTheViewHomeAndMorningBringsTheWorkerBack()
    {
        StartWith(d => d.syachoFirstFlg = true);
        Vector3 seat = GameObject.Find("Chara").transform.localPosition;
        // Evening is expected between 16.2 and 18.2 seconds, when the worker leaves his seat. A
        // second later the home view has slid in to x 0, the office tap area has moved out to x
        // 480 and the tap button has moved under HomeTap.
        Do("wait 16.2");
        Assert.False(Active("home"));
        Do("wait 2");
        Assert.NotEqual(seat, GameObject.Find("Chara").transform.localPosition);
        Do("wait 1");
        Assert.Equal(0, GameObject.Find("home").transform.localPosition.x);
        Assert.Equal(480, GameObject.Find("Tap").transform.localPosition.x);
        Assert.Equal("HomeTap", GameObject.Find("TapBtn").transform.parent.name);
        Assert.Equal("musume_0", SpriteOf("Musume"));
        Assert.Equal("home_bg_0", SpriteOf("HomeBg"));
        // After 30.5 more seconds morning has come: the home view is hidden, and the tap button is
        // back under TapPlace. Within 3 more seconds the worker is back at his seat.
        Do("wait 30.5");
        Assert.False(Active("home"));
        Assert.Equal(0, GameObject.Find("Tap").transform.localPosition.x);
        Assert.Equal("TapPlace", GameObject.Find("TapBtn").transform.parent.name);
        Do("wait 3");
        Assert.Equal(seat, GameObject.Find("Chara").transform.localPosition);
    }

    [Fact] // 12
    public void ColleaguesAndFamilySpeakInBubbles()
    {
        StartWith(d => d.syachoFirstFlg = true);
        // A colleague's bubble is expected within 10.1 seconds. It shows one of three lines and
        // closes after about 2 seconds.
        Do("wait 10.1");
        Assert.True(Active("Fukidasi"));
        Assert.Contains(TextOf("FukidasiText"), new[] { "仕事楽しい", "やりがいある", "頑張ろう" });
        Do("wait 2.1");
        Assert.False(Active("Fukidasi"));

        // Setting UIManager's syatikuTimeCount to 20 and then polling for up to 15 seconds checks
        // that a family member or the worker speaks in a bubble.
        Get<UIManager>("UI").syatikuTimeCount = 20;
        bool spoke = false;
        for (int i = 0; i < 30 && !spoke; i++)
        {
            Do("wait 0.5");
            spoke = new[] { "FukidasiMusume", "FukidasiTuma", "FukidasiChara" }.Any(Active);
        }
        Assert.True(spoke);
    }

    [Fact] // 13
    public void AbsenceBonusIsOfferedOnResume()
    {
        EndPrologue();
        Data.autoSyatikuPoint = 10;
        // The pause command sends OnApplicationPause to the scripts. The game is then expected to
        // mark that the app has ended and to record the current time.
        Do("pause");
        Assert.True(Data.appliEndFlg);
        Assert.True((DateTime.Now - Data.lastTime).TotalSeconds < 5);
        // Moving the recorded time 600 seconds back, with an income of 10, makes the resume offer
        // a bonus that the test expects to read 600P.
        Data.lastTime = DateTime.Now.AddSeconds(-600);
        Do("resume");
        Assert.Equal("600P", TextOf("BonusTxt"));
        Do("click Bonus(Clone) GetSyatikuP");
        Assert.Equal(600, Data.syatikuPoint);
        Assert.False(Active("Bonus(Clone)"));
        // Starting again without the test's Save must keep the 600 points, so collecting the bonus
        // is saved by the game itself.
        GameHost.Start();
        Do("wait 0.1");
        Assert.Equal(600, Data.syatikuPoint);
        Assert.True(Active("BonusWindow"));
    }

    [Fact] // 14
    public void SoulShopSellsBonusesForSouls()
    {
        // With 5 souls, soul item 2 is affordable and item 4 is not. Buying item 2 costs 3,
        // leaving 2.
        StartWith(d => d.syatikuSprit = 5);
        Do("click UI OpenSyatikuSprit", "wait 0.1");
        Assert.Equal("社畜の魂：5", TextOf("Title"));
        Assert.Equal(30, GameObject.FindGameObjectsWithTag("SpritItem").Length);
        Transform item2 = GameObject.Find("SpritItem_2").transform, item4 = GameObject.Find("SpritItem_4").transform;
        Assert.True(item2.Find("BuyBtn").GetComponent<Button>().enabled);
        Assert.False(item4.Find("BuyBtn").GetComponent<Button>().enabled);
        Do("click SpritItem_2 BuyConfirm", "click SpritBuyConfirm BuySpritItem", "wait 0.1");
        Assert.Equal(2, Data.syatikuSprit);
        Assert.Equal(10, Data.spritBonusSyatikuPSec[2]);
        // A bonus of 10 on item 2 is expected to make the tap manager's automatic factor 1.1,
        // compared to 9 decimal places because it is a double.
        Assert.Equal(1.1, Get<TapManager>("Tap").autoSyatikuPBonus, 9);
        // A bought soul item leaves the list: 30 tagged entries become 29, and SpritItem_2 is
        // gone.
        Assert.Equal(29, GameObject.FindGameObjectsWithTag("SpritItem").Length);
        Assert.False(Active("SpritItem_2"));
        Assert.Equal("社畜の魂：2", TextOf("Title"));
    }

    [Fact] // 15
    public void SoulResetTradesItemLevelsForSouls()
    {
        // Story 2 being seen keeps Mob6 away at the start, and the reset is expected to bring him
        // back.
        StartWith(d => { d.itemLevel[0] = 3; d.itemLevel[1] = 2; d.syatikuPoint = 500; d.storyFlgArray[2] = true; d.storyProgress = 1; });
        Assert.False(Active("Mob6"));
        Do("click UI OpenSyatikuSprit", "wait 0.1", "click SyatikuSprit ResetData", "wait 0.1");
        // The offered souls for item levels 3 and 2 with 500 points read 5. The same 5 is then
        // paid on confirming.
        Assert.Equal("5個", TextOf("SpritNum"));
        Do("click ResetConfirm ResetData", "wait 0.1");
        Assert.Equal(5, Data.syatikuSprit);
        Assert.Equal(0, Data.syatikuPoint);
        // The reset clears all item levels and points. It keeps the prologue flag but not later
        // story flags, and it counts one reset.
        Assert.All(Data.itemLevel, l => Assert.Equal(0, l));
        Assert.True(Data.storyFlgArray[0]);
        Assert.False(Data.storyFlgArray[2]);
        Assert.Equal(1, Data.splitCount);
        Assert.Equal("？？？", GameObject.Find("Item_0").transform.Find("ItemName").GetComponent<Text>().text);
        Assert.False(Active("Item_1"));
        Assert.Equal("社畜の魂：5", TextOf("Title"));
        Assert.True(Active("Mob6"));
        FukidasiManager bubbles = Get<FukidasiManager>("FukidasiPlace");
        // Field reads FukidasiManager's arrays by reflection. Mob6 is expected back among the
        // bubble speakers, with the cheerful lines among their texts.
        Assert.Contains(GameObject.Find("Mob6"), (GameObject[])Field(bubbles, "fukidasiTarget"));
        Assert.Contains("頑張ろう", (string[])Field(bubbles, "fukidasiContent"));
    }

    [Fact] // 16
    public void StatusShowsTheTotalsAndCountsPlayMinutes()
    {
        StartWith(d => { d.autoSyatikuPoint = 2; d.syatikuSprit = 1; d.splitCount = 1; d.syachoFirstFlg = true; });
        // One tap with one soul pays 2, and one second of income adds 2, so the total reads 4 P.
        Do("click Tap TapProc", "wait 1.05");
        Assert.Equal("4 P", TextOf("TotalSyatikuP"));
        Assert.Equal("2 P", TextOf("AutoSyatikuP"));
        Assert.Equal("2 P", TextOf("TapSyatikuP"));
        Assert.Equal("1回", TextOf("TapCount"));
        Assert.Equal("1個", TextOf("SplitNum"));
        Assert.Equal("1回", TextOf("SplitCount"));
        // Together with the earlier 1.05 seconds this makes 60.05 seconds, just past one minute of
        // play, which survives a restart as playTime 1.
        Do("wait 59");
        Assert.Equal("1分", TextOf("PlayTime"));
        GameHost.Start();
        Assert.Equal(1, Data.playTime);
    }

    [Fact] // 17
    public void SettingsTurnSoundOffAndOnAndOpenLinks()
    {
        StartWith(d => { });
        Do("click UI OpenSettings", "wait 0.1");
        Assert.Equal("sound_on", SpriteOf("SoundBtn"));
        Do("click Settings(Clone) SoundBtn");
        // The sound flag in PlayerPrefs becomes 0. Reading it with a default of 1 tells an
        // explicit off apart from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt(Constant.SOUND_FLG_NAME, 1));
        Assert.False(Sources[0].isPlaying);
        Assert.Equal("sound_off", SpriteOf("SoundBtn"));
        // With sound off, a sound effect played directly must not start on any source.
        Do("wait 1");
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        Assert.DoesNotContain(Sources, s => s.isPlaying);
        Do("click Settings(Clone) SoundBtn");
        Assert.True(Sources[0].isPlaying);
        Do("click Settings(Clone) Credit", "wait 0.1");
        Assert.True(Active("CreditWindow"));
        Do("click CreditWindow close", "click Settings(Clone) OnClickReview", "click Settings(Clone) HalcyonApp");
        Assert.False(Active("CreditWindow"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.clickerapp", output.ToString());
        Assert.Contains("OpenURL: http://apps.example/", output.ToString());
        Do("click Settings(Clone) Close");
        Assert.False(Active("Settings(Clone)"));
    }

    [Fact] // 18
    public void BackKeyOpensOneExitDialog()
    {
        EndPrologue();
        // A second Escape must not stack a second dialog: PopupPlace keeps a single child, the
        // ExitWindow.
        Do("key Escape", "key Escape");
        Assert.Equal(1, GameObject.Find("PopupPlace").transform.childCount);
        Assert.Equal("PopupPlace", GameObject.Find("ExitWindow").transform.parent.name);
        // After closing, the Menu key is expected to open the same exit dialog.
        Do("click ExitWindow Close", "key Menu", "wait 0.1");
        Assert.True(Active("ExitWindow"));
        Assert.False(GameHost.Command("click ExitWindow EndApp"));
    }

    [Fact] // 19
    public void ShareSendsTheLastBoughtItemsMessageWithAScreenshot()
    {
        // Items 0 and 1 are bought, and the shared text is the message of item 1, the last bought,
        // with the share link and hashtag.
        StartWith(d => { d.itemLevel[0] = 1; d.itemLevel[1] = 1; });
        Do("click UI Tweet", "wait 0.6");
        // The screenshot is expected under the PERSISTENT_DATA_PATH folder that GameTest creates
        // for each test.
        string path = Folder + "/image.png";
        Assert.Contains("Share: 気づけば定時を過ぎていたけど、まあいいか。\n\n game.example/share\n\n #俺が社畜になるわけがない\nurl: \nimage: " + path, output.ToString());
        Assert.True(System.IO.File.Exists(path));
    }

    [Fact] // 20
    public void ReviewWindowAppearsOnceAndTheClearWindowCloses()
    {
        StartWith(d => { d.syatikuPoint = 50; d.replayStoryFlgArray[7] = true; });
        StoryManager story = Get<StoryManager>("StoryPlace");
        // The end of story 7 is run directly, with its replay flag set. That end is expected to
        // open the review window once, under PopupPlace.
        story.SetNo(7);
        story.StoryEndProcess();
        Do("wait 0.1");
        Assert.True(Active("ReviewWindow(Clone)"));
        Assert.Equal("PopupPlace", GameObject.Find("ReviewWindow(Clone)").transform.parent.name);
        Do("click ReviewWindow(Clone) OnClickReview");
        Assert.False(Active("ReviewWindow(Clone)"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.clickerapp", output.ToString());
        // Starting again without the test's Save must keep reviewFlg, so the game saves it when
        // the review link is opened.
        GameHost.Start();
        Assert.True(Data.reviewFlg);

        Assert.False(Active("Mob6"));
        // Story 14 is expected to lead to the ending state, set story progress to 4, clear the
        // points, bring Mob6 back and show the clear window.
        Manager.CallStory(14, false);
        ReadStory();
        Do("wait 3.3");
        Assert.Equal(GameManager.GAME_STAT.ENDING, Manager.gameStat);
        Assert.Equal(4, Data.storyProgress);
        Assert.Equal(0, Data.syatikuPoint);
        Assert.True(Active("Mob6"));
        Assert.True(Active("ClearWindow"));
        Do("click ClearWindow Close");
        Assert.False(Active("ClearWindow"));
    }

    [Fact] // 21
    public void EveryFieldRoundTripsThroughASave()
    {
        // Every field gets its own distinct value, so a save or load that swaps two fields fails
        // the comparison below.
        GameData d = Data;
        d.totalSyatikuPoint = 1; d.syatikuPoint = 2; d.tapSyatikuPoint = 3; d.autoSyatikuPoint = 4; d.syatikuGage = 5;
        d.itemLevel[13] = 6; d.syatikuSprit = 7; d.tapCount = 8; d.playTime = 9; d.splitCount = 10;
        d.storyFlgArray[19] = true; d.replayStoryFlgArray[19] = true; d.syachoFirstFlg = true; d.syachoCount = 11;
        d.storyProgress = 4; d.lastTime = new DateTime(2020, 1, 2, 3, 4, 5); d.appliEndFlg = true;
        d.spritBonusSyatikuPSec[18] = 12; d.spritBonusTap[5] = 13; d.spritBonusHoutiTime[4] = 14; d.reviewFlg = true;
        Restart();
        d = Data;
        Assert.Equal(new double[] { 1, 2, 3, 4 }, new[] { d.totalSyatikuPoint, d.syatikuPoint, d.tapSyatikuPoint, d.autoSyatikuPoint });
        Assert.Equal(new[] { 5, 6, 7, 8, 9, 10, 11, 4, 12, 13, 14 }, new[] { d.syatikuGage, d.itemLevel[13], d.syatikuSprit, d.tapCount,
            d.playTime, d.splitCount, d.syachoCount, d.storyProgress, d.spritBonusSyatikuPSec[18], d.spritBonusTap[5], d.spritBonusHoutiTime[4] });
        Assert.True(d.storyFlgArray[19] && d.replayStoryFlgArray[19] && d.syachoFirstFlg && d.appliEndFlg && d.reviewFlg);
        Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), d.lastTime);
        // New is expected to restore the starting values, a tap worth 1 and 0 points, and 14 item
        // levels.
        d.New();
        Assert.Equal(1, d.tapSyatikuPoint);
        Assert.Equal(0, d.syatikuPoint);
        Assert.Equal(14, d.itemLevel.Length);
    }

    [Fact] // 22
    public void SoundsPlayOnFreeSources()
    {
        SoundManager sound = SoundManager.Instance;
        sound.PlaySE(SoundManager.ENUM_SE.BUTTON);
        sound.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // Two plays of the same effect while the first still sounds must use two different sources
        // among the 16 after the music source.
        Assert.Equal(2, Sources.Skip(1).Take(16).Count(s => s.isPlaying && s.clip.name == "button"));
        sound.StopSE();
        Assert.DoesNotContain(Sources.Skip(1), s => s.isPlaying);
        sound.PlayVoice((SoundManager.ENUM_VOICE)0);
        sound.StopVoice();
        sound.StopBGM();
        Assert.False(Sources[0].isPlaying);
        sound.PlayBGM(SoundManager.ENUM_BGM.MAIN, true);
        Assert.True(Sources[0].isPlaying && Sources[0].loop);
        sound.volume.Mute = true;
        // A frame is run so that the Mute setting reaches every source, music included.
        Do("wait 0.1");
        Assert.True(Sources.All(s => s.mute));
    }

    [Fact] // 23
    public void ScreensAndEventsAreLogged()
    {
        StartWith(d => d.syatikuSprit = 1);
        // Opening each screen is expected to log an analytics screen name, and buying a soul item
        // logs an event.
        Do("click UI OpenItem", "click UI OpenReplayStory", "click UI OpenSyatikuSprit", "click UI OpenSettings", "wait 0.1",
            "click SpritItem_0 BuyConfirm", "click SpritBuyConfirm BuySpritItem");
        foreach (string screen in new[] { "GameStart", "業務", "リプレイ", "魂", "設定" })
            Assert.Contains("Analytics screen: " + screen + "\n", output.ToString());
        Assert.Contains("Analytics event: 魂交換 / ", output.ToString());
    }
}
