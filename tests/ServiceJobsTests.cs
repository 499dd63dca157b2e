/*
 * Runs the service features through GameRun scripts and, for the banner and the stage table,
 * through direct component calls. The class also holds the helpers the other test classes import
 * statically. Save and Cloud write a user that User builds from CommonSetting.json, and Enter and
 * Solve turn PlayingJobsTests level data into drag scripts. Play sets UNITY_WWW_ROOT for each
 * launch, Answers splits the output per typed command, and Stored reads back the UserInfo a run
 * persisted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NewCrossPromotion;
using UnityEngine;
using Xunit;

/// <summary>
/// The service jobs: cloud save, leaderboard, reminders, rate prompt, cross promotion, stage table
/// download. Every launch points the promo downloads at a folder of its own data folder.
/// </summary>
[Collection("Engine")]
public class ServiceJobsTests
{
    [Fact]
    public void CloudSave_MirrorsSavesAndRestoresAMoreAdvancedCloudSave()
    {
        var run = new GameRun();
        // A first launch with no save must mirror the new user to the cloud store file, with
        // tutorial 3 marked as played.
        Play(run, "wait 12\nquit");
        Assert.True((bool)Stored(run, "CloudKeyValueStore.json")["isPlayedTutorial3"]);

        // The cloud copy has 4 English games and 777 coins. Accepting the ask must reload through
        // the splash with 777 coins and reach the Stage 2 menu. After key S the ask shows again,
        // and the saved prefs keep the cloud's ad removal and bonus word.
        var answers = Answers(Play(run, "wait 6\ncloud " + Cloud(run, "cloud.json", 4, 777)
            + "\nwait 1\nshow\ntap AsyncAskPopup OnPressedYesBtn\nwait 1\nshow\nwait 4\nshow\nkey S\nwait 1\nshow"));
        var shows = answers.Where(a => a.command == "show").Select(a => a.text).ToList();
        Assert.Contains("popups: ASYNC_ASK", shows[0]);
        Assert.Contains("scene: SPLASH", shows[1]);
        Assert.Contains("coins: 777", shows[1]);
        Assert.Contains("stageNameTxt = Stage 2", shows[2]);
        Assert.Contains("popups: ASYNC_ASK", shows[3]);
        var saved = Stored(run, "PlayerPrefs.json");
        Assert.True((bool)saved["isRemovedAd"]);
        Assert.Equal("WORD", (string)saved["gettedBonusWords"][1]["list"][0]["bonusWord"]);
    }

    [Fact]
    public void Leaderboard_ShowsTheLanguageBoardReportsAFirstClearAndSignOutSkipsTheNextSignInAndCloud()
    {
        var run = new GameRun();
        Save(run, 1, 1);
        // Clearing level 1-1 for the first time must report a score of 1 to the English board
        // before the sign-out.
        string first = Play(run, Enter(1, 1) + "tap GameServiceManager SignOutGameService\nquit");
        Assert.Contains("[Leaderboard] score leaderboard_en 1", first);
        Assert.Contains("[GameServices] signed out", first);

        string store = Path.Combine(run.dataDir, "CloudKeyValueStore.json");
        // The cloud store file is deleted so the signed-out relaunch can be shown to write none.
        // next[0] answers the first wait, and next[3] answers ShowRanking, which must sign in
        // before showing the board.
        File.Delete(store);
        var next = Answers(Play(run, "wait 6\ntap StageMenu OnPressedSettingPopup\ntap SettingPopup OnPressedSoundBtn\ntap Main ShowRanking"));
        Assert.DoesNotContain("signed in", next[0].text);
        Assert.False(File.Exists(store));
        Assert.Contains("[GameServices] signed in\n[Leaderboard] show leaderboard_en\n", next[3].text);
    }

    [Fact]
    public void Reminders_ScheduledAtStartAndInTheBackgroundAndCancelledOnReturn()
    {
        // The five answers are wait 6, pause, resume, pause and quit. Each starts with the badge,
        // clear and cancel lines, and the number after "cancelled" is what the program is expected
        // to print for that step.
        var answers = Answers(Play(new GameRun(), "wait 6\npause\nresume\npause\nquit"));
        // Three schedule lines at 1, 3 and 7 days from today, dated only, to match the text that
        // Reminders strips.
        string scheduled = string.Concat(new[] { 1, 3, 7 }.Select(days => "[Notification] scheduled "
            + DateTime.Now.AddDays(days).ToString("yyyy-MM-dd") + " Ready for today's word trip?\n"));
        string cancelled = "[Badge] 0\n[Notification] cleared\n[Notification] cancelled ";
        Assert.Equal(cancelled + "0\n" + scheduled, Reminders(answers[0].text));
        Assert.Equal(cancelled + "3\n" + scheduled, Reminders(answers[1].text));
        Assert.Equal(cancelled + "3\n", Reminders(answers[2].text));
        Assert.Equal(cancelled + "0\n" + scheduled, Reminders(answers[3].text));
        Assert.Equal(cancelled + "3\n" + scheduled, Reminders(answers[4].text));
    }

    [Fact]
    public void RatePrompt_ShownOnceFromStageOneLevelTwentyAndItsRateButtonOpensTheStore()
    {
        var run = new GameRun();
        Save(run, 1, 1);
        // Levels 1-1 and 1-2 are cleared and "alert 0" answers the rate alert with its first
        // button. Entering stage 2 afterwards gives the prompt a second chance, which
        // Assert.Single must see refused.
        var answers = Answers(Play(run, Enter(1, 1) + "tap LevelClearPopup OnPressedNextBtn\nwait 2\n" + Solve(1, 2)
            + "wait 6\nalert 0\ntap LevelClearPopup OnPressedNextBtn\nwait 4\ntap StageClearPopup OnPressedCloseButton\nwait 2\n"
            + Enter(2, 0)));
        var alerts = answers.Where(a => a.text.Contains("[Alert] Rate us")).ToList();
        Assert.Single(alerts);
        Assert.True(answers.IndexOf(alerts[0]) > answers.FindIndex(a => a.command == "tap LevelClearPopup OnPressedNextBtn"));
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.wordgame\n",
            answers.First(a => a.command == "alert 0").text);
    }

    [Fact]
    public void CrossPromotion_PictureVideoAndBannerVideosShowOpenAndClose()
    {
        var run = new GameRun();
        Save(run, 1, 1);
        // Enter(1, 1).Substring(7) drops its leading "wait 6\n" (7 characters), since the script
        // has already waited. Answers 0 to 6 are the launch wait, then the inter, Escape, video,
        // inter, Escape and inter taps in order, so index 3 and index 6 hit closed promos.
        var answers = Answers(Play(run, "wait 6\ntap CrossIntersitial OnPressedInter\nkey Escape\ntap CrossVideo OnPressedCrossVideo\n"
            + "tap CrossIntersitial OnPressedInter\nkey Escape\ntap CrossIntersitial OnPressedInter\n" + Enter(1, 1).Substring(7)
            + "tap LevelClearPopup OnPressedNextBtn\nwait 2\n" + Solve(1, 2) + "wait 6\ntap LevelClearPopup OnPressedNextBtn\nwait 4",
            Promo(run, "-inter\nPicApp\n-video\nClipApp\n-banner_video\nClipApp", "market://details?id=pic\nhttps://apps.apple.com/app/id1")));
        string res = "[Video] play https://s3.amazonaws.com/new-mpcrosspromotion-us/res/";
        Assert.Contains(res + "video/ClipApp/content.mp4?t=", answers[0].text);
        Assert.Contains("[OpenURL] market://details?id=pic", answers[1].text);
        Assert.Contains("no active CrossVideo", answers[3].text);
        Assert.Contains("[OpenURL] market://details?id=pic", answers[4].text);
        Assert.Contains("no active CrossIntersitial", answers[6].text);
        Assert.Equal(2, answers.Count(a => a.text.Contains(res + "banner_video/ClipApp/content.mp4")));
        Assert.Contains("[Video] play", answers.Last().text);
    }

    [Fact]
    public void CrossBanner_KeepsItsLayoutPlaceShowsABoundModelAndOpensItsLink()
    {
        EngineHost.Reset();
        // Built straight from SceneBuilder, outside any run. SetPrePosition must keep the anchored
        // position, ShowBanner starts it at x -960, and half a second later x reaches 0 while y
        // stays at -200.
        var banner = (CrossBanner)SceneBuilder.Build(typeof(CrossBanner), "CrossBanner", null, 0);
        var rect = banner.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(30f, -200f);
        banner.BindResources(new BannerModel { appIcon = new Sprite(), bannerBg = new Sprite(),
            andLink = "market://details?id=banner", iosLink = "https://apps.apple.com/app/id2" });
        banner.SetPrePosition();
        Assert.Equal(new Vector2(30f, -200f), rect.anchoredPosition);
        banner.StartCoroutine(banner.ShowBanner());
        Assert.Equal(new Vector2(-960f, -200f), rect.anchoredPosition);
        EngineHost.Wait(0.5f);
        Assert.Equal(0f, rect.anchoredPosition.x);

        var printed = new StringWriter();
        var console = Console.Out;
        // Console output is captured to read the OpenURL line and restored in finally, so an
        // exception cannot leave later tests writing into this buffer.
        Console.SetOut(printed);
        try { banner.OnPressedCrossBanner(); }
        finally { Console.SetOut(console); }
        Assert.Equal("[OpenURL] market://details?id=banner", printed.ToString().Trim());
    }

    [Fact]
    public void StageTableDownload_HandsTheTableRowsToTheAction()
    {
        EngineHost.Reset();
        // Two table rows, the second with an empty bonus, so its expected line "1 1 m1 a1 " ends
        // in a space. GSFU_TABLE_DIR points the loader at the file's folder.
        string table = new GameRun().WriteFile("tables/en_Stage.json",
            "[{\"stage\":1,\"level\":0,\"map\":\"m0\",\"answers\":\"a0\",\"bonus\":\"b0\"},{\"stage\":1,\"level\":1,\"map\":\"m1\",\"answers\":\"a1\",\"bonus\":\"\"}]");
        Environment.SetEnvironmentVariable("GSFU_TABLE_DIR", Path.GetDirectoryName(table));
        StageDownData[] rows = null;
        StageDataUtill.index = 1;
        StageDataUtill.loadAllStageAction = r => rows = r;
        StageDataUtill.LoadAllStage();
        // Loading stays flagged until one engine frame has run, and the action receives the rows
        // only then.
        Assert.True(StageDataUtill.isLoading);
        EngineHost.Frame();
        Assert.False(StageDataUtill.isLoading);
        Assert.Equal(new[] { "1 0 m0 a0 b0", "1 1 m1 a1 " }, rows.Select(r => r.stage + " " + r.level + " " + r.map + " " + r.answers + " " + r.bonus));
    }

    // ---- helpers shared with ServiceRulesTests ----

    /// <summary>
    /// Launches the program with the promo downloads served from `www` (by default a folder that does not exist).
    /// </summary>
    internal static string Play(GameRun run, string commands, string www = null)
    {
        // By default the root is a no-promo folder under the data folder that nothing writes, so
        // no promo is found.
        return run.Play(commands, new Dictionary<string, string> { ["UNITY_WWW_ROOT"] = www ?? Path.Combine(run.dataDir, "no-promo") });
    }

    /// <summary>
    /// What the program printed in answer to each typed command, in order.
    /// </summary>
    internal static List<(string command, string text)> Answers(string output)
    {
        // A line starting with "> " opens an entry, and later non-empty lines are appended with
        // "\n". Text before the first prompt and blank lines are dropped. For example, "boot\n>
        // show\nA\n\nB" gives one entry ("show", "A\nB\n").
        var list = new List<(string command, string text)>();
        foreach (string line in output.Replace("\r", "").Split('\n'))
            if (line.StartsWith("> ")) list.Add((line.Substring(2), ""));
            else if (list.Count > 0 && line.Length > 0) list[list.Count - 1] = (list[^1].command, list[^1].text + line + "\n");
        return list;
    }

    // The notification and badge lines, without the time of day.
    static string Reminders(string text)
    {
        // Keeps only notification and badge lines, and cuts a date followed by hh:mm:ss down to
        // the date alone.
        return string.Concat(text.Split('\n').Where(l => l.StartsWith("[Notification]") || l.StartsWith("[Badge]"))
            .Select(l => System.Text.RegularExpressions.Regex.Replace(l, @"(\d{4}-\d\d-\d\d) \d\d:\d\d:\d\d", "$1") + "\n"));
    }

    /// <summary>
    /// The default user of CommonSetting, playing in English, who reached stage/level, saw the tutorials and took today's gift.
    /// </summary>
    static JObject User(int stage, int level)
    {
        // Starts from the defualtUserInfo object in the copied Resources/CommonSetting.json.
        // currentLan 1 makes maxSL[1] the English slot that the next line sets.
        var user = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "CommonSetting.json")))["defualtUserInfo"];
        user["currentLan"] = 1;
        user["maxSL"][1] = new JObject { ["stageIdx"] = stage, ["levelIdx"] = level };
        foreach (string flag in new[] { "isPlayedTutorial", "isPlayedTutorial2", "isPlayedTutorial3" })
            user[flag] = true;
        // Setting the reward time to now marks today's gift as taken.
        user["lastGetRewardTime"] = DateTime.Now;
        return user;
    }

    internal static void Save(GameRun run, int stage, int level)
    {
        // UserInfo is stored as a JSON string inside the prefs object, which is why Stored parses
        // twice.
        run.WriteFile("PlayerPrefs.json", new JObject { ["UserInfo"] = User(stage, level).ToString(Formatting.None) }.ToString());
    }

    /// <summary>
    /// Another device's save: stage 2 reached, `played` English games, `coins` coins, ads removed, one bonus word.
    /// </summary>
    internal static string Cloud(GameRun run, string name, int played, int coins)
    {
        // Slot 1 of gameCnt and coin is the English one, matching currentLan. Unlike Save,
        // UserInfo stays an object here, and the returned path is what a script's cloud command
        // takes.
        var user = User(2, 1);
        user["gameCnt"][1] = played;
        user["coin"][1] = coins;
        user["isRemovedAd"] = true;
        user["gettedBonusWords"][1]["list"] = JArray.Parse("[{\"stageLevel\":{\"stageIdx\":1,\"levelIdx\":0},\"bonusWord\":\"WORD\"}]");
        return run.WriteFile(name, new JObject { ["UserInfo"] = user }.ToString());
    }

    static JToken Stored(GameRun run, string file)
    {
        return JObject.Parse((string)JObject.Parse(File.ReadAllText(Path.Combine(run.dataDir, file)))["UserInfo"]);
    }

    /// <summary>
    /// A promo site in the run's folder, laid out as the game's URLs ask: the list, and for every app of
    /// every kind its pictures and the given link file.
    /// </summary>
    internal static string Promo(GameRun run, string list, string links)
    {
        // Writes the list plus, for 3 kinds times 3 apps, a link file and two pictures, 27 files
        // in all. It returns the www root for Play.
        const string bucket = "www/new-mpcrosspromotion-us/";
        run.WriteFile(bucket + "app_list/WordGame/promote_list.txt", list);
        foreach (string kind in new[] { "inter", "video", "banner_video" })
            foreach (string app in new[] { "PicApp", "ClipApp", "WordGame" })
            {
                run.WriteFile(bucket + "res/" + kind + "/" + app + "/app_link.txt", links);
                run.WriteFile(bucket + "res/" + kind + "/" + app + "/content.png", "PNG");
                run.WriteFile(bucket + "res/" + kind + "/" + app + "/btn_play.png", "PNG");
            }
        return Path.Combine(run.dataDir, "www");
    }

    /// <summary>
    /// From the stage menu: play, close the new-stage popup after its flight, solve the level and wait for its clear.
    /// </summary>
    internal static string Enter(int stage, int level)
    {
        // Besides the solve, the script closes the new-stage popup that opens after the play tap.
        return "wait 6\ntap StageScrollView PressOnPlayBtn\nwait 5\ntap NewStagePopup OnPressedCloseButton\nwait 2\n" + Solve(stage, level) + "wait 6\n";
    }

    /// <summary>
    /// The drags that spell an English level's answers, from the stage data the game decrypts in memory.
    /// </summary>
    internal static string Solve(int stage, int level)
    {
        // Language index 1 selects English level data.
        var found = PlayingJobsTests.Level(1, stage, level);
        return string.Concat(found.answers.list.Select(word => PlayingJobsTests.Spell(found, word)));
    }
}
