/*
 * Drives the game's coin features end to end. Each test writes a save through Save, plays a script
 * of commands through a GameRun, and checks what each command answered, mostly the snapshots
 * printed by show. Scripts are newline-separated commands such as tap Object Method, wait seconds
 * and show. Enter, Board and Spin are reusable pieces, and Solve and Answers come from
 * ServiceJobsTests. Shows picks out the show answers in order so a test can index them, and Lines
 * cuts a printout down to its store and ad-network lines. One test launches the game inside the
 * test process to read its state directly, then relaunches through the run on the same save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static ServiceJobsTests;

/// <summary>
/// The coin jobs: lucky wheel, daily gift, store, remove ads, out of coins, ads and coins, each
/// through the program from its start.
/// </summary>
[Collection("Engine")]
public class CoinJobsTests
{
    /// <summary>
    /// Enter goes from the level menu onto a board: play, five seconds, close the new-stage popup,
    /// two seconds. Board puts a six-second wait in front, as the opening of a script on a fresh
    /// launch.
    /// </summary>
    const string Enter = "tap StageScrollView PressOnPlayBtn\nwait 5\ntap NewStagePopup OnPressedCloseButton\nwait 2\n", Board = "wait 6\n" + Enter;
    /// <summary>
    /// Spin runs after Solve: collect and show 1.5 s later, tap the wheel's ad button, then show
    /// 4.5 s and 6 s after that tap, adding three snapshots in a row.
    /// </summary>
    const string Spin = "wait 6\ntap LevelClearPopup ColectNext\nwait 1.5\nshow\ntap LuckyWhellPopup OnPressedAdsBtn\nwait 4.5\nshow\nwait 1.5\nshow\n";

    [Fact]
    public void LuckyWheel_FollowsTheFullGaugeTurnsFiveSecondsPaysItsSliceAndGoesToTheNextLevel()
    {
        var run = new GameRun();
        // The save's gauges of 0, 95 and 0 are the set-up under which this clear must open
        // LUCKY_WHEEL in shows[1]; shows[0] is taken on the board before solving.
        Save(run, "{gauges:[0,95,0]}");
        var a = Answers(run.Play(Board + "show\n" + Solve(1, 0) + Spin + "tap LuckyWhellPopup EndPopup2\nwait 2\nshow"));
        var shows = Shows(a);
        Assert.Contains("popups: LUCKY_WHEEL\ncoins: 130\n", shows[1]);
        Assert.Contains("[IronSource] rewarded video LuckyWheel", a.Find(x => x.command == "tap LuckyWhellPopup OnPressedAdsBtn").text);
        // The slice is read from the wheel's coin text 4.5 s after the ad tap, while coins must
        // still be 130; at 6 s they must be 130 plus the slice, so a +50 slice gives 180 and the
        // payout lands between those two snapshots.
        int slice = int.Parse(Regex.Match(shows[2], @"LuckyWhellPopup/coinTxt = \+(\d+)").Groups[1].Value);
        Assert.Contains("coins: 130\n", shows[2]);
        Assert.Contains("coins: " + (130 + slice) + "\n", shows[3]);
        Assert.Contains("popups: none", shows[4]);
        // The wheel line of the first and the last snapshot must differ, so the spin leaves the
        // wheel changed.
        Assert.NotEqual(Wheel(shows[0]), Wheel(shows[4]));
        Assert.DoesNotContain(a, x => x.text.Contains("[IronSource] interstitial"));
    }

    [Fact]
    public void LuckyWheel_ClosedAfterItsSpinLeadsToTheLevelMenu_OnALastLevelToTheStageClear()
    {
        var run = new GameRun();
        Save(run, "{gauges:[0,95,0]}");
        // Closing instead of ending the wheel: the fourth show, after Spin's three, must be in the
        // LEVEL scene.
        Assert.Contains("scene: LEVEL", Shows(run.Play(Board + Solve(1, 0) + Spin + "tap LuckyWhellPopup OnPressedCloseButton\nwait 2\nshow"))[3]);

        run = new GameRun();
        // Second launch, on a save whose stage 1 is at level index 2, which this test treats as
        // the stage's last: ending the wheel there must lead to STAGE_CLEAR. The script taps play
        // without closing a new-stage popup.
        Save(run, "{gauges:[0,95,0],maxSL:[{stageIdx:1,levelIdx:0},{stageIdx:1,levelIdx:2},{stageIdx:1,levelIdx:0}],clearStage:[{list:[]},{list:[false]},{list:[]}]}");
        var shows = Shows(run.Play("wait 6\ntap StageScrollView PressOnPlayBtn\nwait 2\n" + Solve(1, 2) + Spin + "tap LuckyWhellPopup EndPopup2\nwait 2\nshow"));
        Assert.Contains("popups: LUCKY_WHEEL", shows[0]);
        Assert.Contains("popups: STAGE_CLEAR", shows[3]);
    }

    [Fact]
    public void DailyGift_OpensOnANewDayShowsAndPaysTheDrawnAmountAndWaitsForTomorrow()
    {
        var run = new GameRun();
        // giftDaysAgo 1 dates the last gift to yesterday, which must open DAILY at start; the
        // drawn amount is read from the popup and must be added only on Colect.
        Save(run, "{}", 1);
        var shows = Shows(run.Play("wait 6\nshow\ntap DailyRewardPopup OnPressedGiftBox\nwait 1\nshow\ntap DailyRewardPopup Colect\nwait 2\nshow"));
        Assert.Contains("popups: DAILY", shows[0]);
        int gift = int.Parse(Regex.Match(shows[1], @"DailyRewardPopup/coinText = (\d+) Coins").Groups[1].Value);
        Assert.Contains("coins: 100\n", shows[1]);
        Assert.Contains("popups: none\ncoins: " + (100 + gift) + "\n", shows[2]);
        // A second Play relaunches on the same save, now dated today, so no popup may open.
        Assert.Contains("popups: none", Shows(run.Play("wait 6\nshow"))[0]);
    }

    [Fact]
    public void Store_FromTheCoinBarAndTheStageMenuListsTheProducts_AnUnpaidBuyChangesNothing_TheAdPays()
    {
        // With no Save the run starts from the default data, where Tutorial3Popup is closed before
        // the coin bar is tapped.
        var a = Answers(new GameRun().Play("wait 6\ntap Tutorial3Popup OnPressedCloseButton\ntap CoinManager OnBtnDown\nwait 1\nshow\n"
            + "tap ShopCell#1 OnPressedCellButton\nwait 1\ntap StorePopup OnPressedAdBtn\nwait 1\nshow\n"
            + "tap StorePopup OnPressedCloseButton\nwait 1\ntap StageMenu OnPressedStorePopup\nwait 1\nshow"));
        var shows = Shows(a);
        // The coin bar's store (shows[0]) and the stage menu's (shows[2]) must list the same six
        // product texts in this order.
        foreach (string show in new[] { shows[0], shows[2] })
        {
            Assert.Contains("popups: STORE", show);
            Assert.Equal(new[] { "Remove ads", "200 Coins", "500 Coins", "1200 Coins", "2500 Coins", "6500 Coins" },
                Regex.Matches(show, @"_productText = (.*)").Select(m => m.Groups[1].Value));
        }
        // ShopCell#1 is coin_pack1; without nextPurchasePaid the buy stays unpaid and coins stay
        // 100, and the store's ad then adds 25, giving 125.
        Assert.Contains("[Store] purchase coin_pack1 unpaid", a.Find(x => x.command == "tap ShopCell#1 OnPressedCellButton").text);
        Assert.Contains("[IronSource] rewarded video GetCoin", a.Find(x => x.command == "tap StorePopup OnPressedAdBtn").text);
        Assert.Contains("coins: 125\n", shows[1]);
    }

    /// <summary>
    /// The only launch inside the test process (the game's statics allow one), so that the paid purchases
    /// are this test's own calls; the relaunch is a process of its own on the same save.
    /// </summary>
    [Fact]
    public void PaidPurchases_ACoinPackPaysItsCoins_RemovingAdsHidesItsPartsForGood_UnpaidNothing()
    {
        var run = new GameRun();
        // The in-process game takes its save folder and language from these settings, so pointing
        // the folder at run.dataDir lets the later relaunch read what this part saves.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", run.dataDir);
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "English");
        EngineHost.Reset();
        // Console output is captured in printed so the store and ad lines can be checked; finally
        // puts the old writer back even when an assertion fails.
        var printed = new StringWriter();
        var console = Console.Out;
        Console.SetOut(printed);
        try
        {
            Program.Launch();
            foreach (string line in "wait 6\ntap Tutorial3Popup OnPressedCloseButton\ntap StageMenu OnPressedAdsRemovePopup\ntap ADRemovePopup OnPressedAdsBtn".Split('\n'))
                Program.Execute(line);
            Assert.Contains("[Store] purchase remove_ad unpaid", printed.ToString());
            Assert.Contains("popups: AD_REMOVE\ncoins: 100\n", Program.Execute("show"));
            Assert.False(GameDataManager.userInfoCache.isRemovedAd);

            Program.Execute("tap ADRemovePopup OnPressedCloseButton");
            Program.Execute("tap StageMenu OnPressedStorePopup");
            // nextPurchasePaid is set just before each paid buy; the pack on ShopCell#3 adds 1200
            // to coin[1], so 100 + 1200 = 1300.
            StandInStore.nextPurchasePaid = true;
            Program.Execute("tap ShopCell#3 OnPressedCellButton");
            Assert.Equal(100 + 1200, GameDataManager.userInfoCache.coin[1]);

            Program.Execute("tap ShopCell#0 OnPressedCellButton");
            // The buffer is emptied so Lines sees only what the paid remove-ads tap prints: the
            // purchase, then the banner hidden.
            printed.GetStringBuilder().Clear();
            StandInStore.nextPurchasePaid = true;
            Program.Execute("tap ADRemovePopup OnPressedAdsBtn");
            Assert.StartsWith("[Store] purchase remove_ad paid\n[IronSource] banner hidden\n", Lines(printed.ToString()));
            Assert.True(GameDataManager.userInfoCache.isRemovedAd);
            string show = Program.Execute("show");
            Assert.Contains("popups: STORE\n", show);
            Assert.DoesNotContain("Remove ads", show);
            Assert.Empty(Commands.Live("ADRemovePopup"));
            Assert.False(Main.Instance.removeAdBtn.activeSelf);
        }
        finally { Console.SetOut(console); }

        // Relaunch as its own process on the same save: the remove-ads tap must open nothing (the
        // popups line names only STORE), coins must be 1300, and entering a board must not show
        // the banner.
        var a = Answers(run.Play("wait 6\ntap StageMenu OnPressedAdsRemovePopup\ntap StageMenu OnPressedStorePopup\nwait 1\nshow\n"
            + "tap StorePopup OnPressedCloseButton\nwait 1\ntap StageScrollView PressOnPlayBtn\nwait 5\ntap NewStagePopup OnPressedCloseButton\nwait 2"));
        Assert.Contains("popups: STORE\ncoins: 1300\n", Shows(a)[0]);
        Assert.DoesNotContain("Remove ads", Shows(a)[0]);
        Assert.DoesNotContain(a, x => x.text.Contains("banner shown"));
    }

    [Fact]
    public void OutOfCoins_TheHintOpensTheAdsPopup_ItsAdPays_ItsStoreButtonOpensTheStore_TheBoardsAdPays()
    {
        var run = new GameRun();
        // coin[1] at 10 is the count shown as coins; the hint with 10 coins must open ADS, whose
        // ad pays 25, giving 35. From 35 the next two hint taps must leave 10 and ADS open again.
        Save(run, "{coin:[100,10,100],isHintFirst:true}");
        var shows = Shows(run.Play(Board + "tap SolvingArea OnPressedHintBtn\nwait 1\nshow\ntap AdsPopup OnPressedAdsBtn\nwait 1\nshow\n"
            + "tap SolvingArea OnPressedHintBtn\nwait 1\ntap SolvingArea OnPressedHintBtn\nwait 1\nshow\ntap AdsPopup OnPressedStore\nwait 1\nshow\n"
            + "tap StorePopup OnPressedCloseButton\nwait 1\ntap InGameManager OnPressedAdsBtn\nwait 1\nshow"));
        Assert.Contains("popups: ADS\ncoins: 10\n", shows[0]);
        Assert.Contains("ment = Watch an ad to get 25 coins!", shows[0]);
        Assert.Contains("popups: none\ncoins: 35\n", shows[1]);
        Assert.Contains("popups: ADS\ncoins: 10\n", shows[2]);
        Assert.Contains("popups: STORE\n", shows[3]);
        // The board's own ad button pays the same 25: 10 + 25 = 35.
        Assert.Contains("popups: none\ncoins: 35\n", shows[4]);
    }

    [Fact]
    public void Ads_TheBannerShowsOnTheBoardOnly_TheInterstitialOnceThePacingAllows()
    {
        var run = new GameRun();
        Save(run, "{maxSL:[{stageIdx:1,levelIdx:0},{stageIdx:2,levelIdx:0},{stageIdx:1,levelIdx:0}],clearStage:[{list:[]},{list:[true]},{list:[]}]}");
        var a = Answers(run.Play("wait 6\ntap StageScrollView OnPressedArrowButton false\nwait 1\ntap StageScrollView PressOnPlayBtn\nwait 2\n"
            + "tap LevelCell OnPressedCellButton\nwait 2\n" + Solve(1, 0) + "wait 6\ntap LevelClearPopup OnPressedNextBtn\nwait 1\n"
            + "tap InGameManager OnPressedBackBtn\nwait 1"));
        // Nothing before the level-cell tap may show the banner, and that tap prints exactly one
        // banner-shown line.
        Assert.DoesNotContain(a.Take(a.FindIndex(x => x.command.StartsWith("tap LevelCell"))), x => x.text.Contains("banner shown"));
        Assert.Equal("[IronSource] banner shown\n", Lines(a.Find(x => x.command.StartsWith("tap LevelCell")).text));
        // Going on to the next level must print the interstitial, then hide and show the banner
        // again, in that order; leaving the board only hides it.
        Assert.Equal("[IronSource] interstitial DefaultInterstitial\n[IronSource] banner hidden\n[IronSource] banner shown\n",
            Lines(a.Find(x => x.command == "tap LevelClearPopup OnPressedNextBtn").text));
        Assert.Equal("[IronSource] banner hidden\n", Lines(a.Find(x => x.command == "tap InGameManager OnPressedBackBtn").text));
    }

    [Fact]
    public void Coins_TheCounterCountsUpToTheSavedTotalInBothForms_WithItsSound_TheBarHidesOffItsScenes()
    {
        // UpdateCoinUI 50 takes the default 100 to 150 at once in the saved total while coinTxt is
        // still counting: between 101 and 149 after 0.2 s, and 150 a second later.
        var a = Answers(new GameRun().Play("wait 6\ntap Tutorial3Popup OnPressedCloseButton\ntap CoinManager UpdateCoinUI 50\nwait 0.2\nshow\nwait 1\nshow\n"
            + Enter + "tap InGameManager OnPressedAdsBtn\nwait 0.2\nshow\nwait 1\nshow\ntap InGameManager OnPressedBackBtn\nwait 1\nshow"));
        var shows = Shows(a);
        Assert.Contains("coins: 150\n", shows[0]);
        Assert.InRange(int.Parse(Regex.Match(shows[0], @"coinTxt = (\d+)").Groups[1].Value), 101, 149);
        Assert.Contains("coinTxt = 150\n", shows[1]);
        Assert.Contains("coins: 175\n", shows[2]);
        Assert.InRange(int.Parse(Regex.Match(shows[2], @"coinTxt = (\d+)").Groups[1].Value), 151, 174);
        // The Coin sound is expected in the answer to the command after the ad tap, the wait 0.2.
        Assert.Contains("[Audio] Coin", a[a.FindIndex(x => x.command == "tap InGameManager OnPressedAdsBtn") + 1].text);
        Assert.Contains("coinTxt = 175\n", shows[3]);
        Assert.Contains("scene: LEVEL", shows[4]);
        // Back in the LEVEL scene the show has no coinTxt, so the bar is hidden there.
        Assert.DoesNotContain("coinTxt", shows[4]);
    }

    static List<string> Shows(List<(string command, string text)> answers)
    {
        // The texts of the show commands in script order, so shows[i] is snapshot number i + 1.
        return answers.Where(x => x.command == "show").Select(x => x.text).ToList();
    }

    static List<string> Shows(string output) { return Shows(Answers(output)); }

    /// <summary>
    /// The store's and the ad network's lines of a printout.
    /// </summary>
    static string Lines(string text)
    {
        // Drops carriage returns, keeps only [Store] and [IronSource] lines and ends each with a
        // newline, so other prints never change a comparison; e.g. "[Audio] Coin\r\n[IronSource]
        // banner shown\r\n" gives "[IronSource] banner shown\n".
        return string.Concat(text.Replace("\r", "").Split('\n').Where(l => l.StartsWith("[Store]") || l.StartsWith("[IronSource]")).Select(l => l + "\n"));
    }

    /// <summary>
    /// The first "wheel:" line of a snapshot, up to its end, since "." stops at a newline.
    /// </summary>
    static string Wheel(string show) { return Regex.Match(show, "wheel: .*").Value; }

    /// <summary>
    /// The default user, in English, tutorials seen, today's gift taken `giftDaysAgo` days ago, changed by
    /// the JSON object `changes`.
    /// </summary>
    internal static void Save(GameRun run, string changes, int giftDaysAgo = 0)
    {
        // Starts from defualtUserInfo in CommonSetting.json, read from the Resources folder beside
        // the test assembly.
        var user = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "CommonSetting.json")))["defualtUserInfo"];
        user.Merge(JObject.Parse("{currentLan:1,isPlayedTutorial:true,isPlayedTutorial2:true,isPlayedTutorial3:true}"));
        // Arrays in changes replace whole arrays; Json.NET's default merge would concatenate them,
        // appending [0,95,0] to the default gauges.
        user.Merge(JObject.Parse(changes), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
        // 0 dates the last gift to now and 1 to a day back, which DailyGift relies on to open its
        // popup.
        user["lastGetRewardTime"] = DateTime.Now.AddDays(-giftDaysAgo);
        // The user goes in as a JSON string under the key UserInfo inside PlayerPrefs.json, not as
        // a nested object.
        run.WriteFile("PlayerPrefs.json", new JObject { ["UserInfo"] = user.ToString(Formatting.None) }.ToString());
    }
}
