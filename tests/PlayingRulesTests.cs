/*
 * Checks the progress, gauge, interstitial, popup and bonus-word rules by launching a GameRun on a
 * written save, feeding it a command script and reading what it printed. Saves go through
 * CoinJobsTests.Save. Scripts are built from Solve, Spell, Fly and Level, and output is split with
 * Shows, Answers and User from the static usings. Every assertion reads printed text, so the waits
 * between taps decide which answer a line lands in.
 */
using System.Linq;
using Xunit;
using static PlayingJobsTests;
using static ServiceJobsTests;

/// <summary>
/// The rules the playing jobs rest on: progress order and advance, the gauge, interstitial pacing, the
/// popup stack and queue, and the bonus-word record.
/// </summary>
[Collection("Engine")]
public class PlayingRulesTests
{
    /// <summary>
    /// Play taps play on the stage menu and Next taps the level clear popup's next button, each
    /// padded with the waits these scripts rely on.
    /// </summary>
    const string Play = "wait 6\ntap StageScrollView PressOnPlayBtn\nwait 1\n", Next = "wait 6\ntap LevelClearPopup OnPressedNextBtn\nwait 2\n";

    /// <summary>
    /// Builds a save whose maxSL has three entries with only the middle one set, the slot
    /// ServiceJobsTests.User also fills for English. For example, Reached(3, 2, "x:1") yields maxSL
    /// [1-0, 3-2, 1-0] followed by x:1.
    /// </summary>
    static string Reached(int stage, int level, string more)
    {
        return "{maxSL:[{stageIdx:1,levelIdx:0},{stageIdx:" + stage + ",levelIdx:" + level + "},{stageIdx:1,levelIdx:0}]," + more + "}";
    }

    [Fact]
    public void StageLevel_OrdersByStageThenLevel_AndEqualsByBoth()
    {
        // Stage is compared before level, so a (1,2) is below b (2,0) even though a's level is
        // higher.
        StageLevel a = new StageLevel(1, 2), b = new StageLevel(2, 0), same = new StageLevel(1, 2);
        Assert.True(a < b && b > a && a <= b && b >= a);
        Assert.False(a > b || b < a || a >= b || b <= a);
        Assert.True(new StageLevel(1, 3) > a && a < new StageLevel(1, 3));
        Assert.True(a <= same && a >= same && a == same && !(a < same) && !(a > same));
        Assert.True(a != new StageLevel(2, 1) && a.Equals((object)same) && !a.Equals((object)null));
        // The swapped pair (1,2) and (2,1) must hash differently.
        Assert.NotEqual(a.GetHashCode(), new StageLevel(2, 1).GetHashCode());
    }

    [Fact]
    public void Progress_ClearingTheLastStagesLastLevelGoesPastTheLastStage_TheMenuOpensOnTheComingSoonPage()
    {
        var run = new GameRun();
        // Stage 3's clear list has three levels with the third unset, so solving level 2 finishes
        // the stage. The test then expects the stage clear popup, a stage 4 page on the menu, and
        // maxSL moved to stage 4 level 0.
        CoinJobsTests.Save(run, Reached(3, 2, "clearStage:[{list:[]},{list:[true,true,false]},{list:[]}]"));
        var s = Shows(run.Play(Play + Solve(3, 2) + "wait 6\ntap LevelClearPopup OnPressedNextBtn\nwait 5\nshow\ntap StageClearPopup OnPressedCloseButton\nwait 2\nshow"));
        Assert.Contains("StageClearPopup/countryTxt = Egypt - Pyramids", s[0]);
        Assert.Contains("scene: STAGE\npopups: none", s[1]);
        Assert.Contains("stageNameTxt = Stage 4", s[1]);
        Assert.Equal("{\"stageIdx\":4,\"levelIdx\":0}", User(run)["maxSL"][1].ToString(Newtonsoft.Json.Formatting.None));
    }

    [Fact]
    public void Gauge_IsClampedAtAHundred_AFullGaugeIsEmptiedAndHoldsTheNextButtonForItsReward()
    {
        var run = new GameRun();
        // The middle gauge starts at 98. One solve must show 100% rather than more, and after Next
        // the clear popup is still listed while the saved gauge is back to 0.
        CoinJobsTests.Save(run, "{gauges:[0,98,0]}");
        string o = run.Play("wait 6\n" + Fly + Solve(1, 0) + "wait 6\nshow\ntap LevelClearPopup OnPressedNextBtn\nwait 1\nshow");
        var s = Shows(o);
        Assert.Contains("gaugeTxt = 100%", s[0]);
        Assert.Contains("[Audio] FullGauge", o);
        Assert.Contains("popups: LEVEL_CELAR", s[1]);
        Assert.Equal(0, (int)User(run)["gauges"][1]);
    }

    [Fact]
    public void Interstitial_NoneBeforeStageOneLevelSix_OneAtOnceOnReachingIt_ThenOneInFourGames()
    {
        var run = new GameRun();
        // From a save at stage 1 level 1 with gameEndCount 10, two levels are played. Exactly one
        // interstitial line is expected, and it answers the close of the stage clear popup.
        CoinJobsTests.Save(run, Reached(1, 1, "clearStage:[{list:[]},{list:[false]},{list:[]}],gameEndCount:10"));
        var a = Answers(run.Play(Play + Solve(1, 1) + Next + Solve(1, 2) + "wait 6\ntap LevelClearPopup OnPressedNextBtn\nwait 3\ntap StageClearPopup OnPressedCloseButton\nwait 1"));
        Assert.Equal(new[] { "tap StageClearPopup OnPressedCloseButton" }, a.Where(x => x.text.Contains("[IronSource] interstitial")).Select(x => x.command));

        run = new GameRun();
        // With isInterFirst already set and gameEndCount 2, two games are played. The interstitial
        // line must appear only in the answer to the last Next tap.
        CoinJobsTests.Save(run, Reached(2, 0, "clearStage:[{list:[]},{list:[true,false]},{list:[]}],isInterFirst:true,gameEndCount:2"));
        a = Answers(run.Play(Play + Solve(2, 0) + Next + Solve(2, 1) + Next));
        int last = a.FindLastIndex(x => x.command == "tap LevelClearPopup OnPressedNextBtn");
        Assert.Equal(new[] { last }, Enumerable.Range(0, a.Count).Where(i => a[i].text.Contains("[IronSource] interstitial")));
    }

    [Fact]
    public void Popups_AQueuedOneWaitsForAnEmptyStack_NoneShowsTwice_PopStackTakesOutOneAndKeepsTheRest()
    {
        var run = new GameRun();
        // With tutorial 3 unplayed, its popup shows first and the daily reward waits until it
        // closes. Store, Setting, Store then lists only two popups, and PopStack STORE leaves
        // SETTING in place.
        CoinJobsTests.Save(run, "{isPlayedTutorial3:false}", 1);
        var s = Shows(run.Play("wait 6\nshow\ntap Tutorial3Popup OnPressedCloseButton\nwait 1\nshow\ntap DailyRewardPopup OnPressedCloseButton\nwait 1\n"
            + "tap StageMenu OnPressedStorePopup\nwait 1\ntap StageMenu OnPressedSettingPopup\nwait 1\ntap StageMenu OnPressedStorePopup\nwait 1\nshow\n"
            + "tap PopupManager PopStack STORE\nshow"));
        Assert.Contains("popups: TUTORIAL3\n", s[0]);
        Assert.Contains("popups: DAILY\n", s[1]);
        Assert.Contains("popups: SETTING > STORE\n", s[2]);
        Assert.Contains("popups: SETTING\n", s[3]);
    }

    [Fact]
    public void BonusWords_TheSavedRecordIsNotPaidTwice()
    {
        var level = Level(1, 1, 0);
        var run = new GameRun();
        // Records the level's first bonus word as already collected, so spelling it plays
        // AlreadyFound and the coins stay at 100.
        CoinJobsTests.Save(run, "{gettedBonusWords:[{list:[]},{list:[{stageLevel:{stageIdx:1,levelIdx:0},bonusWord:'" + level.bonus.list[0] + "'}]},{list:[]}]}");
        var a = Answers(run.Play("wait 6\n" + Fly + Spell(level, level.bonus.list[0]) + "wait 1\nshow"));
        Assert.Contains("[Audio] AlreadyFound", a.Find(x => x.command.StartsWith("drag")).text);
        Assert.Contains("coins: 100\n", a.Last().text);
    }
}
