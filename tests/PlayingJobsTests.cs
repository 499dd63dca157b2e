/*
 * Tests the playing jobs end to end. Each test launches the example program as a separate process
 * through GameRun and types commands into it: wait, tap with an object, method and arguments, drag
 * over block indices, click, show and quit. The output is split into command/answer pairs by
 * Answers, and the "show" snapshots are checked. Many tests first seed a saved user with
 * CoinJobsTests.Save and afterwards read it back from PlayerPrefs.json. Expected wheels, rows and
 * spelling drags come from stage data that the Level helper decrypts in this process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static ServiceJobsTests;

/// <summary>
/// The playing jobs: launch, menus, playing, clears, world map, new stage, tutorials, saved
/// progress and stage data, each through the program from its start.
/// </summary>
[Collection("Engine")]
public class PlayingJobsTests
{
    /// <summary>
    /// Menu waits past the splash and closes the first tutorial, leaving the stage menu. Fly
    /// presses Play, waits for the new-stage flight, clicks to close that popup and waits for the
    /// board.
    /// </summary>
    internal const string Menu = "wait 6\ntap Tutorial3Popup OnPressedCloseButton\n", Fly = "tap StageScrollView PressOnPlayBtn\nwait 5\nclick\nwait 2\n";

    [Fact]
    public void Launch_SplashShowsItsLanguage_MainGameStartsTheManagersInOrder_TitleThenStageMenu()
    {
        // The three snapshots come at start, after 2.1 s and after 5.1 s: the Splash scene, then
        // SPLASH, then the stage menu with TUTORIAL3.
        string o = new GameRun().Play("show\nwait 2.1\nshow\nwait 3\nshow");
        var s = Shows(o);
        Assert.Contains("scene: Splash", s[0]);
        Assert.Contains("text: language = 영어", s[0]);
        var order = new[] { "[GameServices] signed in", "[IronSource] init", "[OneSignal] init", "[TnkAd]", "[Facebook] Init", "[AppsFlyer] init" };
        var at = order.Select(l => o.IndexOf(l)).ToList();
        // Every later log line must come after the one before it. A missing line gives -1, which
        // breaks the ordering, so every line must be present.
        Assert.True(at[0] >= 0 && at.SequenceEqual(at.OrderBy(i => i)), string.Join(" ", at));
        Assert.Contains("scene: SPLASH", s[1]);
        Assert.Contains("scene: STAGE\npopups: TUTORIAL3", s[2]);
    }

    [Fact]
    public void StageMenu_ArrowsAndDragsSnapToAPage_LockedStagesDoNothing_PlayOpensTheNewStageThenTheBoard()
    {
        // The arrow moves to Stage 2. Play on that locked stage does nothing, and a drag snaps
        // back to Stage 2. Arrow false returns to Stage 1, where Play opens the France new-stage
        // popup, and the click after it opens the board with its tutorial.
        var s = Shows(new GameRun().Play(Menu + "show\ntap StageScrollView OnPressedArrowButton true\nwait 1\nshow\n"
            + "tap StageScrollView PressOnPlayBtn\ntap StageScrollView OnBeginDrag\ntap StageScrollView OnEndDrag\nwait 1\nshow\n"
            + "tap StageScrollView OnPressedArrowButton false\nwait 1\ntap StageScrollView PressOnPlayBtn\nwait 1\nshow\nwait 4\nclick\nwait 2\nshow"));
        Assert.Contains("stageNameTxt = Stage 1\ntext: StageMenu/scrollView/playBtnInLevelTxt = Level 1", s[0]);
        Assert.Contains("stageNameTxt = Stage 2", s[1]);
        Assert.Contains("scene: STAGE\npopups: none", s[2]);
        Assert.Contains("stageNameTxt = Stage 2", s[2]);
        Assert.Contains("popups: NEW_STAGE", s[3]);
        Assert.Contains("NewStagePopup/countryTxt = France", s[3]);
        Assert.Contains("scene: INGAME\npopups: TUTORIAL", s[4]);
        Assert.Contains(Wheel(Level(1, 1, 0)), s[4]);
    }

    [Fact]
    public void LevelMenu_OpensLevelsUpToTheReachedOne_AReplayChangesNeitherGaugeNorProgress_BackGoesToTheStageMenu()
    {
        var run = new GameRun();
        // The English slot (index 1) has reached stage 2, level index 1, and the first stage of
        // clearStage is marked cleared.
        CoinJobsTests.Save(run, "{maxSL:[{stageIdx:1,levelIdx:0},{stageIdx:2,levelIdx:1},{stageIdx:1,levelIdx:0}],clearStage:[{list:[]},{list:[true,false]},{list:[]}]}");
        var s = Shows(run.Play("wait 6\ntap StageScrollView PressOnPlayBtn\nwait 1\nshow\ntap InGameManager OnPressedBackBtn\nwait 1\n"
            + "tap LevelCell#2 OnPressedCellButton\nwait 1\nshow\ntap LevelMenu OnPressedBackBtn\nwait 1\ntap StageScrollView OnPressedArrowButton false\nwait 1\n"
            + "tap StageScrollView PressOnPlayBtn\nwait 1\nshow\ntap LevelCell OnPressedCellButton\nwait 1\nshow\n" + Solve(1, 0)
            + "wait 6\nshow\ntap LevelClearPopup OnPressedCloseButton\nwait 2\nshow\ntap LevelMenu OnPressedBackBtn\nwait 1\nshow"));
        // Play on the reached stage goes straight to the board of stage 2, level index 1. Tapping
        // LevelCell#2 afterwards leaves the level menu showing.
        Assert.Contains(Wheel(Level(1, 2, 1)), s[0]);
        Assert.Contains("scene: LEVEL", s[1]);
        Assert.Contains("randMarkTxt = Stage 2", s[1]);
        Assert.Contains("randMarkTxt = Stage 1", s[2]);
        // Stage 1's level menu lists three level texts.
        Assert.Equal(3, s[2].Split('\n').Count(l => l.Contains("/levelText = ")));
        Assert.Contains(Wheel(Level(1, 1, 0)), s[3]);
        // Replaying level 0 shows a gauge of 0%, and afterwards the saved levelIdx and gauge are
        // unchanged.
        Assert.Contains("gaugeTxt = 0%", s[4]);
        Assert.Contains("scene: LEVEL", s[5]);
        Assert.Contains("scene: STAGE", s[6]);
        var user = User(run);
        Assert.Equal(1, (int)user["maxSL"][1]["levelIdx"]);
        Assert.Equal(0, (int)user["gauges"][1]);
    }

    [Fact]
    public void SolveALevel_ANonWordChangesNothing_AnAnswerFillsItsRow_ABonusWordPaysOnce_AllAnswersClearTheLevel()
    {
        var run = new GameRun();
        CoinJobsTests.Save(run, "{}");
        var level = Level(1, 1, 0);
        // Finds the first block whose pair with block 0 spells neither an answer nor a bonus word,
        // so the drag is a non-word.
        int other = Enumerable.Range(1, level.map.Length - 1).First(i => !level.answers.list.Contains("" + level.map[0] + level.map[i]) && !level.bonus.list.Contains("" + level.map[0] + level.map[i]));
        string bonus = Spell(level, level.bonus.list[0]);
        var a = Answers(run.Play("wait 6\n" + Fly + "drag 0 " + other + "\nshow\n" + Spell(level, level.answers.list[0]) + "wait 1\nshow\n"
            + bonus + "wait 1\nshow\n" + bonus + "wait 1\nshow\n" + Solve(1, 0) + "wait 4\nshow"));
        var s = a.Where(x => x.command == "show").Select(x => x.text).ToList();
        Assert.Contains("row 0: _ _ _\n", s[0]);
        Assert.Contains(Row(0, level.answers.list[0]) + "row 1: _", s[1]);
        // The first bonus word raises coins from 100 to 120. The repeat leaves 120 and plays
        // AlreadyFound.
        Assert.Contains("coins: 120\n", s[2]);
        Assert.Contains("coins: 120\n", s[3]);
        // Last picks the output of the second, repeated bonus drag.
        Assert.Contains("[Audio] AlreadyFound", a.Last(x => x.command == bonus.Trim()).text);
        Assert.Contains("popups: LEVEL_CELAR", s[4]);
        Assert.Equal(1, (int)User(run)["maxSL"][1]["levelIdx"]);
        Assert.Equal(level.bonus.list[0], (string)User(run)["gettedBonusWords"][1]["list"][0]["bonusWord"]);
    }

    [Fact]
    public void Hint_FirstAsks_ThenChargesAndOpensALetterKeptAcrossReentryAndDroppedOnClear_OutOfCoinsAsksForAnAd()
    {
        var run = new GameRun();
        CoinJobsTests.Save(run, "{}");
        string word = Level(1, 1, 0).answers.list[0], hint = "tap SolvingArea OnPressedHintBtn\n";
        var s = Shows(run.Play("wait 6\n" + Fly + hint + "wait 1\nshow\ntap HintPopup OnPressedCloseButton\nwait 1\nshow\n"
            + "tap InGameManager OnPressedBackBtn\nwait 1\ntap LevelCell OnPressedCellButton\nwait 1\nshow\n" + hint + hint + hint + "show\n" + hint
            + "wait 1\nshow\ntap AdsPopup OnPressedCloseButton\nwait 1\n" + Solve(1, 0) + "wait 6\ntap LevelClearPopup OnPressedNextBtn\nwait 2\nshow"));
        // The first press only opens the HINT popup and charges nothing.
        Assert.Contains("popups: HINT\ncoins: 100\n", s[0]);
        Assert.Contains("HintPopup/ment = Reveal a letter for 25 coins.", s[0]);
        // Closing the popup charges 25 (100 to 75) and reveals the first letter.
        Assert.Contains("popups: none\ncoins: 75\n", s[1]);
        Assert.Contains("row 0: " + word[0] + " _ _\n", s[1]);
        // After going back and reentering, the letter is still shown and the coins have not
        // changed.
        Assert.Contains("coins: 75\n", s[2]);
        Assert.Contains("row 0: " + word[0] + " _ _\n", s[2]);
        // Three more hints at 25 each spend the 75 coins and fill the three-letter answer. A fifth
        // hint with no coins opens ADS.
        Assert.Contains("coins: 0\n", s[3]);
        Assert.Contains(Row(0, word), s[3]);
        Assert.Contains("popups: ADS", s[4]);
        Assert.Contains(Wheel(Level(1, 1, 1)), s[5]);
        // On the next level, no row may hold a letter: only underscores and spaces.
        Assert.DoesNotMatch(@"row \d+: [_ ]*[^_ \n]", s[5]);
        Assert.Empty(User(run)["hintList"][1]["list"]);
    }

    [Fact]
    public void LevelClear_AFirstClearAddsFiveToTheGauge_CloseWaitsForTheIntro_NextGoesToTheNextLevel()
    {
        var run = new GameRun();
        CoinJobsTests.Save(run, "{}");
        var s = Shows(run.Play("wait 6\n" + Fly + Solve(1, 0) + "wait 3\ntap LevelClearPopup OnPressedCloseButton\nwait 1\nshow\n"
            + "wait 2\ntap LevelClearPopup OnPressedNextBtn\nwait 2\nshow"));
        // The tap on close at 3 s is ignored. After one more second, the popup is still up with
        // coins unchanged and the gauge at 5%.
        Assert.Contains("popups: LEVEL_CELAR\ncoins: 100\n", s[0]);
        Assert.Contains("levelTxt = Level 1\ntext: PopupCanvas/LevelClearPopup/gaugeTxt = 5%", s[0]);
        Assert.Contains("popups: none", s[1]);
        Assert.Contains(Wheel(Level(1, 1, 1)), s[1]);
        Assert.Equal(5, (int)User(run)["gauges"][1]);
    }

    [Fact]
    public void StageClear_PaysItsRewardOnce_CloseGoesToTheNextStage_TheWorldMapButtonToTheMap()
    {
        var run = new GameRun();
        // Stage 1 is reached at level index 2 (its last level), and its clear flag is still false.
        CoinJobsTests.Save(run, "{maxSL:[{stageIdx:1,levelIdx:0},{stageIdx:1,levelIdx:2},{stageIdx:1,levelIdx:0}],clearStage:[{list:[]},{list:[false]},{list:[]}]}");
        const string Clear = "wait 6\ntap LevelClearPopup OnPressedNextBtn\nwait 5\nshow\n";
        var s = Shows(run.Play("wait 6\ntap StageScrollView PressOnPlayBtn\nwait 1\n" + Solve(1, 2) + Clear + "tap StageClearPopup OnPressedCloseButton\nwait 2\nshow\n"
            + "tap StageScrollView OnPressedArrowButton false\nwait 1\ntap StageScrollView PressOnPlayBtn\nwait 1\ntap LevelCell#2 OnPressedCellButton\nwait 1\n"
            + Solve(1, 2) + Clear + "tap StageClearPopup OnPressedWorldMapButton\nwait 1\nshow"));
        Assert.Contains("popups: STAGE_CLEAR\ncoins: 150\n", s[0]);
        Assert.Contains("StageClearPopup/countryTxt = France - Eiffel Tower", s[0]);
        // The first stage clear pays 50 (100 to 150).
        Assert.Contains("StageClearPopup/coinTxt = 50\n", s[0]);
        Assert.Contains("scene: STAGE", s[1]);
        Assert.Contains("stageNameTxt = Stage 2", s[1]);
        Assert.Contains("popups: STAGE_CLEAR\ncoins: 150\n", s[2]);
        // Clearing the same stage again pays 0, and coins stay at 150.
        Assert.Contains("StageClearPopup/coinTxt = 0\n", s[2]);
        Assert.Contains("scene: WORLDMAP\npopups: none", s[3]);
    }

    [Fact]
    public void WorldMap_FlagsEveryReachedCountryTheLatestPlaying_OnlyAPassedCountryOpensItsPopup()
    {
        var run = new GameRun();
        // The English slot has reached stage 3, and the first two stages are marked cleared.
        CoinJobsTests.Save(run, "{maxSL:[{stageIdx:1,levelIdx:0},{stageIdx:3,levelIdx:0},{stageIdx:1,levelIdx:0}],clearStage:[{list:[]},{list:[true,true]},{list:[]}]}");
        var a = Answers(run.Play("wait 6\ntap StageMenu OnPressedWordMapBtn\nwait 1\ntap PlagObj get_IsPlaying\ntap PlagObj#1 get_IsPlaying\n"
            + "tap PlagObj#2 get_IsPlaying\ntap PlagObj#3 get_IsPlaying\ntap WorldMapCell#2 OnPressedCellButton\nwait 1\nshow\ntap WorldMapCell#1 OnPressedCellButton\nwait 1\nshow"));
        var flags = a.Where(x => x.command.Contains("IsPlaying")).Select(x => x.text.Trim()).ToList();
        // Only the third flag, the stage being played, is playing. A fourth flag lookup answers
        // "bad argument".
        Assert.Equal(new[] { "=> False", "=> False", "=> True" }, flags.Take(3));
        Assert.StartsWith("bad argument", flags[3]);
        var s = a.Where(x => x.command == "show").Select(x => x.text).ToList();
        Assert.Contains("scene: WORLDMAP\npopups: none", s[0]);
        // The cell of the current stage opens no popup. The passed cell #1 opens Italy's popup.
        Assert.Contains("popups: WORLD_MAP", s[1]);
        Assert.Contains("WorldMapPopup/countryTxt = Italy", s[1]);
    }

    [Fact]
    public void NewStage_PassedFlagsStay_TheBalloonFliesAndSticksTheNewFlag_CloseAfterTheFlightOpensTheBoard()
    {
        var run = new GameRun();
        CoinJobsTests.Save(run, "{maxSL:[{stageIdx:1,levelIdx:0},{stageIdx:2,levelIdx:0},{stageIdx:1,levelIdx:0}],clearStage:[{list:[]},{list:[true]},{list:[]}]}");
        // The click at about one second comes during the flight and doesn't close the popup. The
        // click after the 4-second wait does.
        var a = Answers(run.Play("wait 6\ntap StageScrollView PressOnPlayBtn\nwait 1\nshow\ntap PlagObj get_IsPlaying\nclick\nwait 4\n"
            + "tap PlagObj#1 get_IsPlaying\nshow\nclick\nwait 2\nshow"));
        var s = a.Where(x => x.command == "show").Select(x => x.text).ToList();
        Assert.Contains("popups: NEW_STAGE", s[0]);
        Assert.Contains("NewStagePopup/countryTxt = Italy", s[0]);
        Assert.Equal("=> False\n", a.Find(x => x.command == "tap PlagObj get_IsPlaying").text);
        // The balloon sound comes in the first wait, and the placing sound comes within the
        // 4-second wait.
        Assert.Contains("[Audio] AirBalloon", a.Find(x => x.command == "wait 1").text);
        Assert.Contains("[Audio] MapPlaced", a.Find(x => x.command == "wait 4").text);
        Assert.Equal("=> True\n", a.Find(x => x.command == "tap PlagObj#1 get_IsPlaying").text);
        Assert.Contains("popups: NEW_STAGE", s[1]);
        Assert.Contains("scene: INGAME\npopups: none", s[2]);
        Assert.Contains(Wheel(Level(1, 2, 0)), s[2]);
    }

    [Fact]
    public void Tutorials_EachShowsOnceWhereItBelongs_TheFourthOnlyInJapaneseWithItsMailLink()
    {
        var run = new GameRun();
        var japanese = new Dictionary<string, string> { ["UNITY_SYSTEM_LANGUAGE"] = "Japanese" };
        // The whole run uses Japanese, which is the only language that brings up TUTORIAL4 after
        // TUTORIAL closes.
        var a = Answers(run.Play("wait 6\nshow\ntap Tutorial3Popup OnPressedCloseButton\nwait 1\n" + Fly + "show\ntap TutorialPopup OnPressedCloseButton\nwait 1\nshow\n"
            + "tap Tutorial4Popup OnPressedMailAdress\ntap Tutorial4Popup OnPressedCloseButton\nwait 1\nquit", japanese));
        var s = a.Where(x => x.command == "show").Select(x => x.text).ToList();
        Assert.Contains("popups: TUTORIAL3", s[0]);
        Assert.Contains("popups: TUTORIAL\n", s[1]);
        Assert.Contains("popups: TUTORIAL4", s[2]);
        // The mailto link must carry a subject and a body that ends with the Japanese language
        // tag.
        Assert.Matches(@"\[OpenURL\] mailto:\S+@\S+\?subject=\S+&body=\S+Language%20%3A%20JAP", a.Find(x => x.command.Contains("Mail")).text);

        var level = Level(2, 1, 0);
        // Runs again on the same data folder, so tutorials already shown stay hidden. TUTORIAL2
        // shows 2.5 s after the first answer, and the next answer brings nothing.
        s = Shows(run.Play("wait 6\nshow\ntap StageScrollView PressOnPlayBtn\nwait 1\nshow\n" + Spell(level, level.answers.list[0])
            + "wait 2.5\nshow\nwait 1.5\nclick\n" + Spell(level, level.answers.list[1]) + "wait 2.5\nshow", japanese));
        Assert.Contains("scene: STAGE\npopups: none", s[0]);
        Assert.Contains("scene: INGAME\npopups: none", s[1]);
        Assert.Contains("popups: TUTORIAL2", s[2]);
        Assert.Contains("popups: none", s[3]);
    }

    [Fact]
    public void SavedProgress_AFirstLaunchIsTheDefaultUser_ProgressCoinsAndFlagsReadBack_TestModeOpensEveryStage()
    {
        var run = new GameRun();
        var level = Level(1, 1, 0);
        var s = Shows(run.Play("wait 6\nshow\ntap Tutorial3Popup OnPressedCloseButton\n" + Fly + "tap TutorialPopup OnPressedCloseButton\nwait 1\n"
            + Spell(level, level.bonus.list[0]) + Solve(1, 0) + "wait 6\nquit"));
        // A first launch with no save starts at 100 coins on stage 1, level 1.
        Assert.Contains("coins: 100\n", s[0]);
        Assert.Contains("stageNameTxt = Stage 1\ntext: StageMenu/scrollView/playBtnInLevelTxt = Level 1", s[0]);
        s = Shows(run.Play("wait 6\nshow\ntap StageScrollView PressOnPlayBtn\nwait 1\nshow"));
        // After quitting, the bonus word's 20 coins and the cleared level have been read back.
        Assert.Contains("popups: none\ncoins: 120\n", s[0]);
        Assert.Contains("playBtnInLevelTxt = Level 2", s[0]);
        Assert.Contains("scene: INGAME\npopups: none", s[1]);
        Assert.Contains(Wheel(Level(1, 1, 1)), s[1]);

        // Runs with its own fresh data folder, so test mode alone gives Stage 4 and lets locked
        // Stage 3 open its level menu.
        s = Shows(TestModeRun(run, Menu + "show\ntap StageScrollView OnPressedArrowButton false\nwait 1\ntap StageScrollView PressOnPlayBtn\nwait 1\nshow"));
        Assert.Contains("stageNameTxt = Stage 4", s[0]);
        Assert.Contains("scene: LEVEL", s[1]);
        Assert.Contains("randMarkTxt = Stage 3", s[1]);
    }

    [Fact]
    public void StageData_EveryLanguageIsDecryptedWithTheKeyAtStart_EachWordSpelledFromItsLevelsLetters()
    {
        // A Korean launch shows the wheel of language 0's first level.
        Assert.Contains(Wheel(Level(0, 1, 0)), new GameRun().Play(Menu + Fly + "show", new Dictionary<string, string> { ["UNITY_SYSTEM_LANGUAGE"] = "Korean" }));
        EngineHost.Reset();
        var data = new GameObject("data").AddComponent<ProtectedPromplems>();
        data.PreInit();
        Assert.Equal(3, data.allStageData.Count);
        foreach (var stage in data.allStageData.SelectMany(l => l.Values).SelectMany(st => st.list))
        {
            Assert.InRange(stage.map.Length, 3, 7);
            foreach (string word in stage.answers.list.Concat(stage.bonus.list))
                Assert.All(word.GroupBy(c => c), g => Assert.True(stage.map.Count(c => c == g.Key) >= g.Count(), word + " / " + stage.map));
        }
    }

    // ---- helpers ----

    /// <summary>
    /// A level as the game decrypts it in memory (language 0 Korean, 1 English, 2 Japanese).
    /// </summary>
    internal static Stage Level(int lan, int stage, int level)
    {
        // Resetting the engine before each build makes PreInit decrypt from the start.
        EngineHost.Reset();
        var data = new GameObject("data").AddComponent<ProtectedPromplems>();
        data.PreInit();
        // Stage is a dictionary key starting at 1; level is a list index starting at 0.
        return data.allStageData[lan][stage].list[level];
    }

    /// <summary>
    /// The drag over the level's blocks that spells the word.
    /// </summary>
    internal static string Spell(Stage level, string word)
    {
        var blocks = new List<int>();
        foreach (char letter in word)
            blocks.Add(Enumerable.Range(0, level.map.Length).First(i => level.map[i] == letter && !blocks.Contains(i)));
        return "drag " + string.Join(" ", blocks) + "\n";
    }

    /// <summary>
    /// Formats the map as "wheel: A B C" ending in a newline, the way show prints it.
    /// </summary>
    internal static string Wheel(Stage level) { return "wheel: " + string.Join(" ", level.map.ToCharArray()) + "\n"; }

    internal static string Row(int i, string word) { return "row " + i + ": " + string.Join(" ", word.ToCharArray()) + "\n"; }

    internal static List<string> Shows(string output) { return Answers(output).Where(x => x.command == "show").Select(x => x.text).ToList(); }

    internal static JToken User(GameRun run)
    {
        // The file's "UserInfo" value is itself a JSON string, so it is parsed twice.
        return JObject.Parse((string)JObject.Parse(File.ReadAllText(Path.Combine(run.dataDir, "PlayerPrefs.json")))["UserInfo"]);
    }

    /// <summary>
    /// Runs a copy of the program whose CommonSetting has test mode on (the shipped data keeps it off).
    /// </summary>
    static string TestModeRun(GameRun run, string commands)
    {
        string dir = Path.Combine(run.dataDir, "testmode"), data = Path.Combine(run.dataDir, "testmode-data");
        // Copies the program files, Game.dll, Stubs.dll, Newtonsoft.Json.dll and every file under
        // a Resources folder, keeping their relative paths.
        foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories).Where(f => Path.GetFileName(f).StartsWith("Example.")
            || new[] { "Game.dll", "Stubs.dll", "Newtonsoft.Json.dll" }.Contains(Path.GetFileName(f)) || f.Contains(Path.DirectorySeparatorChar + "Resources" + Path.DirectorySeparatorChar)))
        {
            string to = Path.Combine(dir, Path.GetRelativePath(AppContext.BaseDirectory, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        string setting = Path.Combine(dir, "Resources", "CommonSetting.json");
        // The replace matches only that exact text without spaces. If the JSON is formatted
        // otherwise, test mode stays off.
        File.WriteAllText(setting, File.ReadAllText(setting).Replace("\"isTestMode\":false", "\"isTestMode\":true"));
        var info = new ProcessStartInfo("dotnet", Path.Combine(dir, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        // Uses its own data folder rather than the run's, so the progress saved by earlier
        // launches is not read.
        info.Environment["UNITY_PERSISTENT_DATA_PATH"] = data;
        info.Environment["UNITY_SYSTEM_LANGUAGE"] = "English";
        using (var process = Process.Start(info))
        {
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(commands + "\n");
            process.StandardInput.Close();
            process.WaitForExit(120000);
            return output.Result;
        }
    }
}
