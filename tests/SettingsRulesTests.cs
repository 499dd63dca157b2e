/*
 * These tests check the game's screen fitting, button and panel helpers, colours, fonts, sound,
 * bonus words, dictionary and sign-in panel, all on one engine host. Each test first calls Start,
 * which points the host at a fresh data folder and a given screen size, resets it and installs a
 * new cached user with language 1. Components are then built or added, the host is stepped with
 * Frame or Wait, and results are read from component state, private fields read through
 * SceneBuilder, or console output captured by Printed.
 */
using System;
using System.IO;
using System.Linq;
using RenneVio.Sdb;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Screen fitting and the helpers, placed by the test, and the rules that the settings, sound,
/// bonus word, dictionary and sign-in jobs rest on, on the game's classes in this process.
/// </summary>
[Collection("Engine")]
public class SettingsRulesTests
{
    /// <summary>
    /// The variables are set before EngineHost.Reset so the reset host picks up the new data folder
    /// and screen size. The returned user is the same object as GameDataManager.userInfoCache, so
    /// tests can change settings through it.
    /// </summary>
    static UserInfo Start(string screen = "1080x1920")
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", new GameRun().dataDir);
        Environment.SetEnvironmentVariable("UNITY_SCREEN", screen);
        EngineHost.Reset();
        return GameDataManager.userInfoCache = new UserInfo(SdbManager.GetSdbOrNull<CommonSetting>().defualtUserInfo) { currentLan = 1 };
    }

    // What the action printed.
    static string Printed(Action action)
    {
        // Console.Out is put back in the finally block, so a throwing action cannot leave later
        // tests writing into this writer.
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    static T Build<T>() where T : Component { return (T)SceneBuilder.Build(typeof(T), typeof(T).Name, null, 0); }

    [Fact]
    public void ScreenHelpers_FitTheListedScreen_ThresholdTheButton_SwitchPanels_RoundTripJson()
    {
        // The asserts below expect this screen to get a vertical scale of 0.9 and a width match of
        // 0.
        Start("1125x2436");
        var match = new GameObject("canvas").AddComponent<CanvasScaler>().gameObject.AddComponent<MatchIPX>();
        var stage = new GameObject("stage").AddComponent<StageObj>();
        stage.objs = new[] { new GameObject("obj").AddComponent<RectTransform>() };
        stage.objs[0].anchoredPosition = new Vector2(100f, 50f);
        var alpha = new GameObject("button").AddComponent<Image>().gameObject.AddComponent<AlphaButton>();
        alpha.AlphaThreshold = 0.3f;
        var toggle = new GameObject("toggle").AddComponent<Toggle>();
        var panels = toggle.gameObject.AddComponent<SwitchPanels>();
        panels.Menu = new GameObject("menu");
        panels.Panel = new GameObject("panel");
        new GameObject("example").AddComponent<ExampleNS.Example>();
        // One frame runs every component added above. Its console output is kept for the log and
        // exception checks at the end.
        string printed = Printed(EngineHost.Frame);

        Assert.Equal(0f, match.GetComponent<CanvasScaler>().matchWidthOrHeight);
        // 50 × 0.9 = 45: the object's y offset is scaled by the same factor as its localScale.
        Assert.Equal(45f, stage.objs[0].anchoredPosition.y, 3);
        Assert.Equal(0.9f, stage.objs[0].localScale.x, 3);
        Assert.Equal(0.3f, alpha.GetComponent<Image>().alphaHitTestMinimumThreshold);
        // Turning the toggle off shows the panel and hides the menu. Turning it on reverses both.
        toggle.isOn = false;
        Assert.True(!panels.Menu.activeSelf && panels.Panel.activeSelf);
        toggle.isOn = true;
        Assert.True(panels.Menu.activeSelf && !panels.Panel.activeSelf);
        // The example component must log this exact JSON during the frame, and nothing may throw.
        Assert.Contains("[Log] {\"id\":1234,\"name\":null}", printed);
        Assert.DoesNotContain("[Exception]", printed);
    }

    [Fact]
    public void ScreensOutsideTheTable_ScaleByHeightUnlessTheWidthIsExempt()
    {
        // Expected results per screen: 800x1280 scales by 1280/720 ≈ 1.778 with match 1; 1440x2560
        // keeps scale 1 with match 1; 750x1334 keeps scale 1 but gets match 0; 1000x2400 scales by
        // 2400/1980 ≈ 1.212 with match 0.
        foreach (var (screen, scale, match) in new[] { ("800x1280", 1280f / 720f, 1f), ("1440x2560", 1f, 1f), ("750x1334", 1f, 0f), ("1000x2400", 2400f / 1980f, 0f) })
        {
            Start(screen);
            var stage = new GameObject("stage").AddComponent<StageObj>();
            stage.objs = new[] { new GameObject("obj").AddComponent<RectTransform>() };
            stage.objs[0].anchoredPosition = new Vector2(0f, 10f);
            // The canvas is added after the stage object here, the reverse of the first test, so
            // the result cannot depend on which was created first.
            var canvas = new GameObject("canvas").AddComponent<CanvasScaler>();
            canvas.gameObject.AddComponent<MatchIPX>();
            EngineHost.Frame();
            Assert.Equal(scale, stage.objs[0].localScale.y, 3);
            // With y = 10, the 800x1280 case expects about 17.78.
            Assert.Equal(10f * scale, stage.objs[0].anchoredPosition.y, 3);
            Assert.Equal(match, canvas.matchWidthOrHeight);
        }
    }

    [Fact]
    public void Colours_FollowTheCountryAndItsRole_LockGreysOnlyThePlayButtonAndWhiteText()
    {
        var user = Start();
        // The stage data is pre-initialised first because the colour lookups use the stage number
        // passed to ChangeColor.
        new GameObject("stages").AddComponent<ProtectedPromplems>().PreInit();
        var countries = SdbManager.GetSdbOrNull<CountryData>();
        Func<COLOR_KIND, int, bool, Color> change = (kind, stage, locked) =>
        {
            var o = new GameObject("o").AddComponent<Image>().gameObject.AddComponent<ColorChangeObject>();
            SceneBuilder.Set(o, "myColorKind", kind);
            o.PreInit();
            o.ChangeColor(stage, 0.1f, locked);
            // Waiting 0.2 seconds outlasts the 0.1 second change, so the colour read is the final
            // one.
            EngineHost.Wait(0.2f);
            return o.GetComponent<Image>().color;
        };
        var c1 = countries.countryDatas[1];
        Assert.Equal(c1.btnColor[0], change(COLOR_KIND.BTN_1, 1, true));
        Assert.Equal(c1.btnColor[1], change(COLOR_KIND.BTN_2, 1, false));
        Assert.Equal(c1.textColor, change(COLOR_KIND.TEXT, 1, true));
        Assert.Equal(c1.btnColor[0], change(COLOR_KIND.PLAY_BTN, 1, false));
        // Locking greys only PLAY_BTN and TEXT_2, using noneOpenColor 0 and 1. BTN_1 and TEXT keep
        // their country colours even when locked.
        Assert.Equal(countries.noneOpenColor[0], change(COLOR_KIND.PLAY_BTN, 1, true));
        Assert.Equal(Color.white, change(COLOR_KIND.TEXT_2, 1, false));
        Assert.Equal(countries.noneOpenColor[1], change(COLOR_KIND.TEXT_2, 1, true));
        // Stage 3 maps to country 0 here, where stage 1 maps to country 1.
        Assert.Equal(countries.countryDatas[0].textColor, change(COLOR_KIND.TEXT, 3, false));

        // CountryColorObject is not pre-initialised. ChangeColor takes a country index directly.
        foreach (var (kind, color) in new[] { (COUNTRY_COLOR.CAP, c1.mainColor), (COUNTRY_COLOR.EXIT, c1.closeBtnColor), (COUNTRY_COLOR.NEXT, c1.nextBtnColor) })
        {
            var o = new GameObject("o").AddComponent<Image>().gameObject.AddComponent<CountryColorObject>();
            SceneBuilder.Set(o, "myColorKind", kind);
            o.ChangeColor(1);
            Assert.Equal(color, o.GetComponent<Image>().color);
        }
    }

    [Fact]
    public void LocalizeFont_GivesEveryRegisteredTextTheFontOfTheLanguage()
    {
        var user = Start();
        var fonts = Build<LocalizeFont>();
        var added = new GameObject("added").AddComponent<Text>();
        var removed = new GameObject("removed").AddComponent<Text>();
        fonts.AddText(added);
        fonts.AddText(removed);
        // A text removed before SetLocalize must keep its null font.
        fonts.RemoveText(removed);
        user.currentLan = 2;
        fonts.SetLocalize();
        // Every text still registered must have the font for language 2, not only the one this
        // test added.
        Assert.All(((System.Collections.Generic.List<Text>)SceneBuilder.Field(fonts, "texts")), t => Assert.Same(fonts.fonts[2], t.font));
        Assert.Same(fonts.fonts[2], added.font);
        Assert.Null(removed.font);
    }

    [Fact]
    public void SoundManager_MusicFollowsItsSetting_AndButtonsClickOnlyWhenReleasedOnThem()
    {
        var user = Start();
        // The music setting is off before InitSoundManager, so starting up must not play music.
        user.isBgmOn = false;
        var sound = Build<SoundManager>();
        sound.InitSoundManager();
        Assert.False(sound.bgmSource.isPlaying);
        // Switching music on saves the flag in the user and starts the Main track.
        Assert.Contains("[Audio] Main", Printed(() => sound.SetSound(SoundType.Bgm, true)));
        Assert.True(user.isBgmOn && sound.bgmSource.isPlaying);
        sound.PauseBGM();
        sound.SetSound(SoundType.Bgm, false);
        Assert.False(user.isBgmOn || sound.bgmSource.isPlaying);
        // With music off, PlayBGM and ResumeBGM must print nothing.
        Assert.Empty(Printed(() => { sound.PlayBGM(); sound.ResumeBGM(); }));
        sound.SetSound(SoundType.SFX, false);
        // With effects off, neither the immediate nor the delayed Pop may play, even after the 0.1
        // second delay has passed.
        Assert.Empty(Printed(() => { sound.PlayEffect(EffectSound.Pop); sound.PlayEffect(EffectSound.Pop, 0.1f); EngineHost.Wait(0.2f); }));
        // Sound settings are saved as JSON under the "UserInfo" PlayerPrefs key.
        Assert.Contains("\"isSfxOn\":false", PlayerPrefs.GetString("UserInfo"));
        sound.SetSound(SoundType.SFX, true);

        var button = Build<ButtonEffectBase>();
        var graphic = (Transform)SceneBuilder.Field(button, "graphicTrs");
        // Pressing shrinks the graphic to 0.8. Releasing restores it and plays exactly one
        // ButtonClick line.
        Assert.Equal("[Audio] ButtonClick\n", Printed(() =>
        {
            button.OnPointerDown(null);
            Assert.Equal(0.8f, graphic.localScale.x);
            button.OnPointerUp(null);
        }));
        Assert.Equal(Vector3.one, graphic.localScale);
        // Leaving before release cancels the click. Coming back in before release makes it count
        // again.
        Assert.Empty(Printed(() => { button.OnPointerDown(null); button.OnPointerExit(null); button.OnPointerUp(null); }));
        Assert.NotEmpty(Printed(() => { button.OnPointerDown(null); button.OnPointerExit(null); button.OnPointerEnter(null); button.OnPointerUp(null); }));
        button.GetComponent<Button>().interactable = false;
        // A non-interactable button ignores the press, so nothing plays and the scale stays at
        // one.
        Assert.Empty(Printed(() => button.OnPointerDown(null)));
        Assert.Equal(Vector3.one, graphic.localScale);
    }

    [Fact]
    public void BonusWords_OncePerLevel_NewestFirstInRows_ShownListClearedPastTen()
    {
        var user = Start();
        var popup = Build<BonusWordPopup>();
        ((RectTransform)SceneBuilder.Field(popup, "content")).sizeDelta = new Vector2(200f, 100f);
        popup.PreInit();
        var one = new StageLevel(1, 0);
        // The same word is accepted only once per StageLevel. The same word at level (1,1) is new
        // again.
        Assert.True(popup.AddBonusWord(one, "AT"));
        Assert.False(popup.AddBonusWord(one, "AT"));
        Assert.True(popup.AddBonusWord(new StageLevel(1, 1), "AT"));
        foreach (var word in new[] { "TO", "POST", "TOPS" }) popup.AddBonusWord(one, word);
        popup.UpdateScroll();
        Func<System.Collections.Generic.List<BonusText>> shown = () => ((RenneVio.Patterns.ObjectPool<BonusText>)SceneBuilder.Field(popup, "textPool")).PopList;
        // Five words are shown, newest first.
        Assert.Equal(new[] { "TOPS", "POST", "TO", "AT", "AT" }, shown().Select(b => ((Text)SceneBuilder.Field(b, "text")).text));
        // The expected x steps are 78 after a four-letter word and 64 after a two-letter one. A
        // word placed after TO at 156 would pass the 200 width, so AT starts a second row 80
        // lower.
        Assert.Equal(new[] { new Vector2(0f, -20f), new Vector2(78f, -20f), new Vector2(156f, -20f), new Vector2(0f, -100f), new Vector2(64f, -100f) },
            shown().Select(b => b.recTr.anchoredPosition));

        for (int i = 0; i < 6; i++)
        {
            popup.AddBonusWord(one, "W" + i);
            popup.CheckOverBonusDictionary();
            // Five words are shown before the loop. Each added word raises the count to 6…10. The
            // eleventh pushes past ten, and CheckOverBonusDictionary clears the shown list to 0.
            Assert.Equal(i < 5 ? 6 + i : 0, shown().Count);
        }
        // Clearing empties the bonus dictionary for key 1, but all 11 words collected stay in
        // gettedBonusWords.
        Assert.Empty(user.bonusDictionary[1].list);
        Assert.Equal(11, user.gettedBonusWords[1].list.Count);
    }

    [Fact]
    public void Dictionary_NewestFirstOnce_EmptyLabel_AndEachLanguagesPage()
    {
        var user = Start();
        var view = Build<DictionaryScrollView>();
        var label = (GameObject)SceneBuilder.Field(view, "text");
        // The empty-list label starts hidden, so the later check proves the refresh turned it on.
        label.SetActive(false);
        view.UpdateUserInfo();
        view.DicScrollInit();
        view.RefreshLevelScrollView();
        Assert.True(label.activeSelf);

        var popup = new GameObject("popup").AddComponent<DictionaryPopup>();
        popup.UpdateUserInfo();
        // A repeated word is stored once. Newest comes first, so AT appears before ART.
        foreach (var word in new[] { "ART", "AT", "ART" }) popup.AddDictionaryTxt(word);
        view.RefreshLevelScrollView();
        Assert.False(label.activeSelf);
        Assert.Equal(new[] { "AT", "ART" }, Commands.Live("DictionaryText").Select(t => ((DictionaryText)t).myTxt));

        string pages = Printed(() =>
        {
            foreach (var (lan, word) in new[] { (0, "사과"), (1, "ice cream"), (2, "ねこ") })
            {
                user.currentLan = lan;
                view.OnPressedDicText(word);
            }
        });
        // The Korean and Japanese words are percent-encoded as UTF-8 bytes. The English one has
        // its space turned into a plus.
        Assert.Equal("[OpenURL] https://ko.dict.naver.com/#/search?query=%ec%82%ac%ea%b3%bc\n"
            + "[OpenURL] http://www.wordreference.com/definition/ice+cream\n"
            + "[OpenURL] https://dictionary.goo.ne.jp/srch/all/%e3%81%ad%e3%81%93/m0u/\n", pages);
    }

    [Fact]
    public void CloudSignInPanel_ShowsTheSignInState_AndASignInThroughItIsNotAFailure()
    {
        var user = Start();
        // The failure flag starts set so the later assert proves the panel's sign-in clears it.
        user.isPlayServiceFailed = true;
        var panel = Build<CheckLoginPopup>();
        var text = (Text)SceneBuilder.Field(panel, "decs");
        var button = (GameObject)SceneBuilder.Field(panel, "loginBtn");
        // The user is signed out first so Init shows the not-signed-in text and a visible login
        // button.
        NPBinding.GameServices.LocalUser.SignOut((ok, error) => { });
        panel.Init();
        Assert.StartsWith("Sign in to Google Play Games", text.text);
        Assert.True(button.activeSelf && panel.Group.alpha == 1f);

        // The cloud state is read before the press. A single press should sign in only when cloud
        // services were already initialised.
        bool ready = NPBinding.CloudServices.IsInitialised();
        panel.OnPressedGooglePlayLoginButton();
        Assert.Equal(ready, NPBinding.GameServices.LocalUser.IsAuthenticated);
        Assert.Equal(0f, panel.Group.alpha);
        // When cloud services were not ready, a second press is needed to finish the sign-in.
        if (!ready) panel.OnPressedGooglePlayLoginButton();
        Assert.False(user.isPlayServiceFailed);
        panel.Init();
        // After the sign-in, Init shows the signed-in text and hides the login button.
        Assert.StartsWith("You are signed in", text.text);
        Assert.False(button.activeSelf);
    }
}
