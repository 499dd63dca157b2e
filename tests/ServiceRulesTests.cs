/*
 * Checks when a cloud restore is offered and accepted, and how the promo site is read. Each test
 * saves a stage 1 user, writes cloud or promo files with the ServiceJobsTests helpers, runs a
 * script and matches the printed popups, coins, video plays and opened links. The promo tests vary
 * the list file, the link files, the line endings and the system language.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static ServiceJobsTests;

/// <summary>
/// The rules the cloud save and the cross promotion rest on.
/// </summary>
public class ServiceRulesTests
{
    [Fact]
    public void CloudRestore_AsksOnlyForMoreGamesPlayed_AndIsRefusedOnceAnswered()
    {
        var run = new GameRun();
        Save(run, 1, 0);
        // The first cloud copy has more coins but 0 games, so no ask is expected. The second has 4
        // games and asks, then is closed. The third asks again, but accepting it must leave 100
        // coins and Stage 1.
        var shows = Answers(Play(run, "wait 6\ncloud " + Cloud(run, "richer.json", 0, 555) + "\nwait 1\nshow\n"
            + "cloud " + Cloud(run, "more.json", 4, 777) + "\nwait 1\nshow\ntap AsyncAskPopup OnPressedCloseButton\nwait 1\nshow\n"
            + "cloud " + Cloud(run, "most.json", 9, 999) + "\nwait 1\nshow\ntap AsyncAskPopup OnPressedYesBtn\nwait 5\nshow"))
            .Where(a => a.command == "show").Select(a => a.text).ToList();
        Assert.Contains("popups: none", shows[0]);
        Assert.Contains("popups: ASYNC_ASK", shows[1]);
        Assert.Contains("popups: none", shows[2]);
        Assert.Contains("coins: 100", shows[2]);
        Assert.Contains("popups: ASYNC_ASK", shows[3]);
        Assert.Contains("coins: 100", shows[4]);
        Assert.Contains("stageNameTxt = Stage 1", shows[4]);
    }

    [Fact]
    public void PromoList_SkipsStrayLinesAndOwnName_NoneKeepsTheSection_AndLinkFilesNeedTwoLines()
    {
        var run = new GameRun();
        Save(run, 1, 0);
        // The list opens with a line outside any section, names the game itself under video, and
        // puts -none before ClipApp. Only the banner video of ClipApp must play.
        string www = Promo(run, "StrayApp\n-video\nWordGame\n-banner_video\n-none\nClipApp", "market://details?id=clip\nhttps://apps.apple.com/app/id3");
        string output = Play(run, "wait 6\ntap NewCrossPromotionManager ShowBannerVideo\nwait 2", www);
        Assert.Contains("[Video] play https://s3.amazonaws.com/new-mpcrosspromotion-us/res/banner_video/ClipApp/content.mp4", output);
        Assert.DoesNotContain("res/video/", output);

        // Rewrites the list and two link files: the inter link has two lines and a trailing
        // newline, the banner one a single line. Neither promo may show, and no video may play.
        run.WriteFile("www/new-mpcrosspromotion-us/app_list/WordGame/promote_list.txt", "-inter\nPicApp\n-banner_video\nClipApp");
        foreach (string kind in new[] { "inter", "banner_video" })
            run.WriteFile("www/new-mpcrosspromotion-us/res/" + kind + "/" + (kind == "inter" ? "PicApp" : "ClipApp") + "/app_link.txt",
                kind == "inter" ? "market://details?id=pic\nhttps://apps.apple.com/app/id1\n" : "market://details?id=clip");
        output = Play(run, "wait 6\ntap CrossIntersitial OnPressedInter\ntap NewCrossPromotionManager ShowBannerVideo\nwait 2", www);
        Assert.Contains("no active CrossIntersitial", output);
        Assert.DoesNotContain("[Video]", output);
    }

    [Fact]
    public void PromoSite_WindowsLineEndsAndHyphenatedNamesRead_AChineseDeviceUsesTheChineseRegion()
    {
        var run = new GameRun();
        Save(run, 1, 0);
        const string bucket = "www/new-mpcrosspromotion-cn/";
        // CRLF line ends and hyphenated app names under the cn bucket, reached by setting a
        // Simplified Chinese system language.
        run.WriteFile(bucket + "app_list/WordGame/promote_list.txt", "-inter\r\nPic-App\r\n-video\r\nClip-App");
        foreach (string res in new[] { "inter/Pic-App/", "video/Clip-App/" })
        {
            run.WriteFile(bucket + "res/" + res + "app_link.txt", "market://details?id=pic\r\nhttps://apps.apple.com/app/id1");
            run.WriteFile(bucket + "res/" + res + "content.png", "PNG");
            run.WriteFile(bucket + "res/" + res + "btn_play.png", "PNG");
        }
        // run.Play is called directly because the launch needs a second environment variable next
        // to the www root.
        string output = run.Play("wait 6\ntap CrossIntersitial OnPressedInter", new Dictionary<string, string> {
            ["UNITY_WWW_ROOT"] = Path.Combine(run.dataDir, "www"), ["UNITY_SYSTEM_LANGUAGE"] = "ChineseSimplified" });
        Assert.Contains("[Video] play https://s3-ap-southeast-1.amazonaws.com/new-mpcrosspromotion-cn/res/video/Clip-App/content.mp4", output);
        Assert.Contains("[OpenURL] market://details?id=pic\n", output);
    }
}
