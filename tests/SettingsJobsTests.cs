/*
 * Runs the settings, bonus-word, dictionary, back-key and sound scenarios through GameRun scripts
 * and checks each command's printed output. ToBoard carries a fresh launch to the first English
 * board. Steps cuts the output at each echoed command so tests can index or search the pieces.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The settings jobs: settings, bonus words, dictionary, back key and sound, each run through the
/// example program.
/// </summary>
public class SettingsJobsTests
{
    // From the start to the first board of English stage 1 (wheel R T A), tutorials closed.
    const string ToBoard = "wait 6\ntap Tutorial3Popup OnPressedCloseButton\nwait 1\ntap StageScrollView PressOnPlayBtn\nwait 8\n"
        + "tap NewStagePopup OnPressedCloseButton\nwait 4\ntap TutorialPopup OnPressedCloseButton\nwait 1\n";

    // What the launch printed, then the output of each command, led by the command's line.
    static string[] Steps(string output) { return ("\n" + output).Split("\n> "); }

    [Fact]
    public void SettingsChangeLanguageReloadCoinsAndKeepSoundChoices()
    {
        var run = new GameRun();
        // The store's ad button leaves 125 coins on the first settings show. Switching to language
        // 0 reloads through the splash, showing 100 coins and that language's country text.
        // Switching back restores 125 coins and France, so coins are kept per language.
        var steps = Steps(run.Play("wait 6\ntap Tutorial3Popup OnPressedCloseButton\nwait 1\ntap StageMenu OnPressedStorePopup\nwait 1\n"
            + "tap StorePopup OnPressedAdBtn\nwait 2\nkey Escape\nwait 1\ntap StageMenu OnPressedSettingPopup\nwait 1\n"
            + "tap CheckLoginPopup Init\nshow\ntap SettingPopup OnPressedSoundBtn\ntap SettingPopup OnPressedMusicBtn\n"
            + "tap SettingPopup OnPressedChangeLanguageBtn 0\nshow\nwait 5\nshow\ntap StageMenu OnPressedSettingPopup\nwait 1\n"
            + "tap SettingPopup OnPressedChangeLanguageBtn 1\nwait 5\nshow\nquit"));
        var shows = steps.Where(s => s.StartsWith("show")).ToList();
        Assert.Contains("SettingPopup/version = Version 1.0", shows[0]);
        Assert.Contains("checkLoginPopup/decs = You are signed in", shows[0]);
        Assert.Contains("coins: 125", shows[0]);
        Assert.Contains("scene: SPLASH", shows[1]);
        Assert.Contains("coins: 100", shows[2]);
        Assert.Contains("countryTxt = 프랑스", shows[2]);
        Assert.Contains("coins: 125", shows[3]);
        Assert.Contains("countryTxt = France", shows[3]);

        // A second launch on the same data must keep the sign-in and language 1, and print no
        // audio because sound and music were turned off.
        string relaunch = run.Play("wait 6\ntap StageScrollView PressOnPlayBtn\nwait 3\nshow");
        Assert.Contains("[GameServices] signed in", relaunch);
        Assert.Contains("NewStagePopup/countryTxt = France", relaunch);
        Assert.DoesNotContain("[Audio]", relaunch);
    }

    [Fact]
    public void BonusWordsListedWithGuideToggleAndOpenTheirPage()
    {
        // On the wheel R T A, "drag 2 1" spells A then T, the bonus word AT. The first guide tap
        // hides the list and the second shows it again.
        var steps = Steps(new GameRun().Play(ToBoard + "drag 2 1\nwait 2\ntap InGameManager OnPressedBonusBtn\nwait 1\nshow\n"
            + "tap BonusWordPopup OnPressedGuideButton\nshow\ntap BonusWordPopup OnPressedGuideButton\nshow\ntap BonusText OnPressedText"));
        var shows = steps.Where(s => s.StartsWith("show")).ToList();
        Assert.Contains("popups: BONUS", shows[0]);
        Assert.Contains("BonusText/text = AT", shows[0]);
        Assert.DoesNotContain("BonusText", shows[1]);
        Assert.Contains("BonusText/text = AT", shows[2]);
        Assert.Contains("[OpenURL] http://www.wordreference.com/definition/AT", steps.Last());
    }

    [Fact]
    public void SolvedRowOpensItsDictionaryPageAndIsListedOnce()
    {
        // "drag 2 0 1" spells ART. The #1 row is expected to open nothing, while two row taps and
        // the dictionary entry each open the ART page, three opens in all, with ART listed once.
        var steps = Steps(new GameRun().Play(ToBoard + "drag 2 0 1\nwait 4\ntap Tutorial2Popup OnPressedCloseButton\nwait 1\n"
            + "tap AnswerCellParent#1 OnPressedText\ntap AnswerCellParent OnPressedText\ntap AnswerCellParent OnPressedText\n"
            + "key Escape\nwait 2\nkey Escape\nwait 2\ntap StageMenu OnPressedBonusPopup\nwait 1\nshow\ntap DictionaryText OnPressedText"));
        Assert.DoesNotContain("[OpenURL]", steps.First(s => s.StartsWith("tap AnswerCellParent#1")));
        Assert.Equal(3, steps.Count(s => s.Contains("[OpenURL] http://www.wordreference.com/definition/ART")));
        string show = steps.First(s => s.StartsWith("show"));
        Assert.Single(show.Split('\n'), l => l.Contains("DictionaryPopup") && l.EndsWith("= ART"));
        Assert.Contains("[OpenURL] http://www.wordreference.com/definition/ART", steps.Last());
    }

    [Fact]
    public void BackKeyClosesPromoThenPopupThenGoesBack()
    {
        var run = new GameRun();
        // Escape replaces the tutorial close, so the first show finds no popup. Each later Escape
        // steps back INGAME, LEVEL, STAGE and then quits, and line [1] of a show is its scene
        // line.
        var steps = Steps(run.Play(ToBoard.Replace("tap TutorialPopup OnPressedCloseButton", "key Escape")
            + "show\nkey Escape\nwait 2\nshow\nkey Escape\nwait 2\nshow\nkey Escape"));
        Assert.Contains("popups: none", steps.First(s => s.StartsWith("show")));
        Assert.Equal(new[] { "scene: INGAME", "scene: LEVEL", "scene: STAGE" },
            steps.Where(s => s.StartsWith("show")).Select(s => s.Split('\n')[1]));
        Assert.Contains("[Quit]", steps.Last());

        // A second launch shows the promo picture and video on the stage menu: two presses close them.
        string site = "new-mpcrosspromotion-us/";
        // Every promo file, pictures included, gets the same two-line link text.
        run.WriteFile("www/" + site + "app_list/WordGame/promote_list.txt", "-inter\nOther\n-video\nOther");
        foreach (var kind in new[] { "inter", "video" })
            foreach (var file in new[] { "content.png", "btn_play.png", "app_link.txt" })
                run.WriteFile("www/" + site + "res/" + kind + "/Other/" + file, "market://details?id=other\nitms-apps://other");
        // steps[1] answers the launch wait and must show the video playing. The first two Escapes
        // close the promos, and only the third quits.
        steps = Steps(run.Play("wait 8\nkey Escape\nkey Escape\nkey Escape",
            new Dictionary<string, string> { { "UNITY_WWW_ROOT", run.dataDir + "/www" } }));
        Assert.Contains("[Video] play", steps[1]);
        Assert.Equal(new[] { false, false, true }, steps.Skip(2).Select(s => s.Contains("[Quit]")));
    }

    [Fact]
    public void SoundPlaysEffectsInOrderAndPausesMusic()
    {
        // Pieces 1 to 9 answer, in order, wait, Stamp, Coin, Pop, wait, PauseBGM, ResumeBGM,
        // SetSFXSound false and Pop. Pop plays at once, Stamp and Coin are expected in queue order
        // during the wait, resuming replays Main, and with effects off Pop is silent.
        var steps = Steps(new GameRun().Play("wait 6\ntap SoundManager PlayEffect Stamp 0.5\ntap SoundManager PlayEffect Coin 0.2\n"
            + "tap SoundManager PlayEffect Pop\nwait 1\ntap SoundManager PauseBGM\ntap SoundManager ResumeBGM\n"
            + "tap SoundManager SetSFXSound false\ntap SoundManager PlayEffect Pop"));
        Assert.Contains("[Audio] Main", steps[1]);
        Assert.Contains("[Audio] Pop", steps[4]);
        Assert.Contains("[Audio] Stamp\n[Audio] Coin", steps[5]);
        Assert.DoesNotContain("[Audio]", steps[6]);
        Assert.Contains("[Audio] Main", steps[7]);
        Assert.DoesNotContain("[Audio]", steps[9]);
    }
}
