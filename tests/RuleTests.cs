/*
 * Rules the jobs rest on: number format, item price, save refusal, tap bonus, absence-bonus cap,
 * which colleagues stay hidden, the home pictures chosen by story flags, the story table as the
 * typewriter reads it, the progress that story ends set and replays leave alone, and the gauge
 * that a boss reward leaves draining during fever.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Serializable type unrelated to SaveData, saved under its own key so that loading it back as
/// SaveData can be checked to throw.
/// </summary>
[Serializable]
public class OtherSave { public int n; }

public class RuleTests : GameTest
{
    [Fact]
    public void PointsAreShortenedByPowersOfAThousand()
    {
        // Values below 1000 are printed whole, with no decimals and no suffix.
        Assert.Equal("999", Common.ConvSyatikuP(999));
        Assert.Equal("1.00K", Common.ConvSyatikuP(1000));
        // 999999 / 1000 = 999.999, which two decimals round to 1000.00, and the suffix stays K
        // instead of moving up to M.
        Assert.Equal("1000.00K", Common.ConvSyatikuP(999999));
        Assert.Equal("1.00M", Common.ConvSyatikuP(1e6));
        Assert.Equal("1.23M", Common.ConvSyatikuP(1234567));
        // After M the suffixes run through letters, one per factor of 1000, starting with a at
        // 1e9. That puts y at 1e81 and z at 1e84.
        Assert.Equal("1.00a", Common.ConvSyatikuP(1e9));
        Assert.Equal("1.00b", Common.ConvSyatikuP(1e12));
        Assert.Equal("1.00y", Common.ConvSyatikuP(1e81));
        Assert.Equal("1.00z", Common.ConvSyatikuP(1e84));
        // z is the last suffix, so 1e87 reads 1000.00z instead of moving on to a further unit.
        Assert.Equal("1000.00z", Common.ConvSyatikuP(1e87));
    }

    /// <summary>
    /// Sets item 0's level and rebuilds the item list. It waits 0.1 s so the rebuilt Item_0 row
    /// exists before it is looked up.
    /// </summary>
    private Transform ItemAtLevel(int level)
    {
        Data.itemLevel[0] = level;
        Get<ItemManager>("Item").CreateSyatikuItem();
        Do("wait 0.1");
        return GameObject.Find("Item_0").transform;
    }

    private static string Price(Transform item) { return item.Find("BuySyatikuPoint").GetComponent<Text>().text; }
    private static bool BuyEnabled(Transform item) { return item.Find("BuyBtn").GetComponent<Button>().enabled; }

    [Fact]
    public void ItemPriceGrowsBySevenPercentAndStopsAtLevel1001()
    {
        EndPrologue();
        Data.syatikuPoint = 1e40;                 // above the level-1001 price (~8e30)
        Transform item = ItemAtLevel(0);
        // At level 0 the price is the base of 30. The level-n price is ceil(30 * 1.07^n).
        Assert.Equal("30P", Price(item));
        Assert.True(BuyEnabled(item));
        Assert.Equal("33P", Price(ItemAtLevel(1)));     // ceil(32.1)
        Assert.Equal("60P", Price(ItemAtLevel(10)));    // ceil(59.01)
        // Level 1001 is the cap, so the price shows "-" and the buy button is disabled even with
        // 1e40 points held.
        item = ItemAtLevel(1001);
        Assert.Equal("-", Price(item));
        Assert.False(BuyEnabled(item));
    }

    [Fact]
    public void LoadGivesNullForMissingKeyAndRefusesAnotherType()
    {
        // A key that was never saved gives null, with no exception.
        Assert.Null(FileController.Load<SaveData>("missing"));
        Assert.True(FileController.Save("other", new OtherSave { n = 7 }));
        Assert.Equal(7, FileController.Load<OtherSave>("other").n);
        // Data written as OtherSave cannot be read back as SaveData, so the load throws
        // SerializationException.
        Assert.Throws<SerializationException>(() => FileController.Load<SaveData>("other"));
    }

    [Fact]
    public void SoulBonusesAreSummedOnceAndAddedToTaps()
    {
        TapManager tap = Get<TapManager>("Tap");
        Data.spritBonusTap[0] = 5;
        Data.spritBonusTap[1] = 10;
        Data.spritBonusSyatikuPSec[0] = 20;
        // Called twice to show that the bonuses are recomputed from the arrays and not added
        // again. The tap bonus is 5 + 10 = 15 percent, giving 0.15, and the auto bonus is 1 + 20
        // percent, giving 1.2.
        tap.CalcBonus();
        tap.CalcBonus();
        Assert.Equal(0.15, tap.tapSyatikuPBonus, 1e-9);
        Assert.Equal(1.2, tap.autoSyatikuPBonus, 1e-9);

        Data.autoSyatikuPoint = 10;
        Data.syatikuPoint = 0;
        Do("click Tap TapProc");
        Assert.Equal(3, Data.syatikuPoint);            // 1 + ceil(10 * 1.2 * 0.15)
    }

    [Fact]
    public void AbsenceBonusIsCappedByRestTimeAndNeedsAMinute()
    {
        EndPrologue();
        Data.autoSyatikuPoint = 10;
        Data.spritBonusHoutiTime[0] = 1;
        Do("pause");
        // Ten hours away is longer than the capped rest time, so the bonus is computed from the
        // cap and not from the 36000 seconds elapsed.
        Data.lastTime = DateTime.Now.AddHours(-10);
        Do("resume");
        Assert.Equal("7200P", TextOf("BonusTxt"));     // 10 * 3600 * (1 + 1) / 10
        Do("click Bonus(Clone) GetSyatikuP", "wait 0.1");
        Assert.False(Active("BonusWindow"));

        Do("pause");
        // Thirty seconds is under the one-minute minimum, so no bonus window opens.
        Data.lastTime = DateTime.Now.AddSeconds(-30);
        Do("resume");
        Assert.False(Active("BonusWindow"));
    }

    [Fact]
    public void InitMobHidesFromTheLatestQuitAndNoneAfterTheEnding()
    {
        // With flags 2 and 8 set, only Mob0 and Mob1 stay visible after InitMob.
        Data.storyFlgArray[2] = true;
        Data.storyFlgArray[8] = true;
        Manager.InitMob();
        Assert.True(Active("Mob0"));
        Assert.True(Active("Mob1"));
        for (int i = 2; i <= 6; i++) Assert.False(Active("Mob" + i));

        // Once flag 14 is set, InitMob hides no colleague after ShowAllMob has shown them all.
        Data.storyFlgArray[14] = true;
        Manager.ShowAllMob();
        Manager.InitMob();
        for (int i = 0; i <= 6; i++) Assert.True(Active("Mob" + i));
    }

    [Fact]
    public void HomePicturesFollowStoryFlags()
    {
        Manager.MoveHome();
        Do("wait 0.1");
        HomeManager home = Get<HomeManager>("home");
        Func<GameObject, string> pic = go => go.GetComponent<Image>().sprite.name;
        // Flags are only ever set to true, so each call adds to the earlier ones before both
        // pictures are refreshed.
        Action<int[]> flags = nos =>
        {
            foreach (int no in nos) Data.storyFlgArray[no] = true;
            home.SetCharactorSprite();
            home.SetHomeBg();
        };

        // With no flags set, every picture is at its first variant.
        flags(new int[0]);
        Assert.Equal(new[] { "musume_0", "tuma_0", "home_chara_0", "home_bg_0" },
            new[] { pic(home.musume), pic(home.tuma), pic(home.chara), home.homeBg.sprite.name });
        flags(new[] { 5 });
        Assert.Equal("musume_1", pic(home.musume));
        flags(new[] { 8 });
        Assert.Equal(new[] { "musume_2", "tuma_1", "home_chara_1" }, new[] { pic(home.musume), pic(home.tuma), pic(home.chara) });
        // Flag 12 hides the daughter and wife pictures and switches the background to home_bg_1.
        flags(new[] { 12 });
        Assert.False(home.musume.activeSelf);
        Assert.False(home.tuma.activeSelf);
        Assert.Equal("home_bg_1", home.homeBg.sprite.name);
        // Flag 14 shows the wife again at tuma_0 and returns the background to home_bg_0.
        flags(new[] { 14 });
        Assert.True(home.tuma.activeSelf);
        Assert.Equal("tuma_0", pic(home.tuma));
        Assert.Equal("home_bg_0", home.homeBg.sprite.name);
    }

    [Fact]
    public void EveryStoryPlaysToItsEnd()
    {
        for (int no = 1; no <= 14; no++)
        {
            // Restarting the game for each story keeps one story's state out of the next. Clearing
            // the output means the check sees only this story's log.
            GameHost.Start();
            output.GetStringBuilder().Clear();
            Manager.CallStory(no, false);
            ReadStory();
            Assert.DoesNotContain("Exception", output.ToString());
        }
    }

    [Fact]
    public void StoryEndsRaiseTheProgressAndChangeTheBubbleLines()
    {
        EndPrologue();
        StoryManager story = Get<StoryManager>("StoryPlace");
        // Each pair maps a story number to the storyProgress value expected after that story's
        // end.
        int[,] ends = { { 5, 1 }, { 8, 2 }, { 12, 3 } };
        for (int i = 0; i < 3; i++)
        {
            Data.replayStoryFlgArray[ends[i, 0]] = true;
            story.SetNo(ends[i, 0]);
            story.StoryEndProcess();
            Do("wait 0.1");
            Assert.Equal(ends[i, 1], Data.storyProgress);
            // Ending a story also sets its own story flag.
            Assert.True(Data.storyFlgArray[ends[i, 0]]);
        }
        // fukidasiContent is read through Field once all three ends have run.
        Assert.Contains("死にたい・・・", (string[])Field(Get<FukidasiManager>("FukidasiPlace"), "fukidasiContent"));
    }

    /// <summary>
    /// Opens the replay list, replays story no and reads it through. It then waits 4 s before
    /// closing the replay window.
    /// </summary>
    private void Replay(int no)
    {
        output.GetStringBuilder().Clear();
        Do("click UI OpenReplayStory", "wait 0.1", "click StoryItem_" + no + " ReplayStory", "wait 0.2");
        ReadStory();
        Do("wait 4", "click ReplayStoryWinow Close");
    }

    [Fact]
    public void ReplaysLeaveTheGameAsItWasAndTheNextStoryEndCountsAgain()
    {
        EndPrologue();
        // Every story is unlocked for replay, and progress, points and SYATYO_TIME are given known
        // values so that changes can be detected.
        for (int no = 1; no <= 14; no++) Data.replayStoryFlgArray[no] = true;
        Data.storyProgress = 3;
        Data.syatikuPoint = 100;
        Manager.SYATYO_TIME = 180;
        Replay(5);
        // Replaying story 5 leaves storyProgress at 3.
        Assert.Equal(3, Data.storyProgress);
        Replay(14);
        // Replaying story 14 leaves the points at 100 and the game state at NORMAL.
        Assert.Equal(100, Data.syatikuPoint);
        Assert.Equal(GameManager.GAME_STAT.NORMAL, Manager.gameStat);

        // After a soul reset, buying item 0 processes story 1's end as a first viewing.
        Do("click Item_0 ButtonDown", "click Item_0 ButtonUp", "wait 0.1");
        Assert.True(Data.storyFlgArray[1]);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void BossRewardDuringFeverLeavesTheGaugeDraining()
    {
        EndPrologue();
        // Six taps from 99 fill the gauge and start fever before the boss appears, which the 5.1 s
        // wait allows for.
        Data.syatikuGage = 99;
        Data.syachoFirstFlg = true;
        for (int i = 0; i < 6; i++) Do("click Tap TapProc");
        Do("wait 5.1", "click Syacho(Clone) TapSyacho", "click SyachoReward(Clone) Reward");
        // A mid-range slider value, neither full nor empty, is taken as the gauge still draining
        // after the reward.
        Assert.InRange(Get<Slider>("SyatikuGage").value, 40, 60);
    }
}
