/*
 * Settings popup for language, sound effects and music. Each button writes the choice into the
 * user cache and saves it. Refresh repaints the selection colours and icons and passes the sound
 * states to SoundManager. Changing the language also resets the coins, closes this popup and goes
 * back to the splash scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenneVio.Patterns;

public class SettingPopup : PopupBase
{
    [SerializeField] private Color[] noneSelectedColor;
    [SerializeField] private Color[] selectedColor;
    [SerializeField] private Color[] smOnOffColor;
    [SerializeField] private Sprite[] soundImg;
    [SerializeField] private Sprite[] musicImg;
    [SerializeField] private Image[] c_bgImg;
    [SerializeField] private Image[] c_icImg;
    [SerializeField] private Image[] sm_bgImg;
    [SerializeField] private Image[] sm_icImg;
    [SerializeField] private Text version;
    [SerializeField] private RectTransform contents;
    [SerializeField] private GameObject[] dataSyncObj;
    [SerializeField] private CheckLoginPopup checkLoginPopup;

    public override void PreInit()
    {
        base.PreInit();

        version.text = "Version " + Application.version;

        checkLoginPopup.PreInit();
        // The first sync object starts visible and the second starts hidden.
        dataSyncObj[0].SetActive(true);
        dataSyncObj[1].SetActive(false);
    }

    public override void Init()
    {
        base.Init();
        // Refresh also applies the saved sound settings, not just the visuals.
        Refresh();

        // Each opening starts with the contents scrolled back to the origin.
        contents.anchoredPosition = new Vector2(0, 0);

        checkLoginPopup.Release();
    }

    public override void Release()
    {
        base.Release();
    }

    public override void OnPressedBackKey()
    {
        base.OnPressedBackKey();
    }

    public override void OnPressedCloseButton()
    {
        base.OnPressedCloseButton();
    }

    public void OnPressedChangeLanguageBtn(int i)
    {
        GameDataManager.userInfoCache.currentLan = i;

        // The new language is saved before the popup closes and the scene changes.
        GameDataManager.Instance.SaveUserCache(true);
        CoinManager.Instance.InitCoin();
        Singleton<PopupManager>.Instance.PopHidePopup();
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.SPLASH);
    }

    public void OnPressedSoundBtn()
    {
        GameDataManager.userInfoCache.isSfxOn = !GameDataManager.userInfoCache.isSfxOn;
        GameDataManager.Instance.SaveUserCache(true);

        Refresh();
    }

    public void OnPressedMusicBtn()
    {
        GameDataManager.userInfoCache.isBgmOn = !GameDataManager.userInfoCache.isBgmOn;
        GameDataManager.Instance.SaveUserCache(true);

        Refresh();
    }

    public void Refresh()
    {

        // Covers language indexes 0 to 2, so c_icImg and c_bgImg need three entries each. In each
        // colour pair, index 0 tints the icon and index 1 the background.
        for (int i = 0; i < 3; i++)
        {
            if (GameDataManager.userInfoCache.currentLan == i)
            {
                c_icImg[i].color = selectedColor[0];
                c_bgImg[i].color = selectedColor[1];
            }
            else
            {
                c_icImg[i].color = noneSelectedColor[0];
                c_bgImg[i].color = noneSelectedColor[1];
            }
        }


        // In each sm array, index 0 is sound effects and index 1 is music; the first colour and
        // the first sprite mean on.
        sm_bgImg[0].color = GameDataManager.userInfoCache.isSfxOn ? smOnOffColor[0] : smOnOffColor[1];
        sm_bgImg[1].color = GameDataManager.userInfoCache.isBgmOn ? smOnOffColor[0] : smOnOffColor[1];

        sm_icImg[0].sprite = GameDataManager.userInfoCache.isSfxOn ? soundImg[0] : soundImg[1];
        sm_icImg[1].sprite = GameDataManager.userInfoCache.isBgmOn ? musicImg[0] : musicImg[1];

        Singleton<SoundManager>.Instance.SetSound(SoundType.SFX, GameDataManager.userInfoCache.isSfxOn);
        Singleton<SoundManager>.Instance.SetSound(SoundType.Bgm, GameDataManager.userInfoCache.isBgmOn);
    }
}
