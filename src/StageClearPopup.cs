/*
 * Stage clear popup. Init fills in the country texts, card, colours and particle tints for the
 * current stage in the user's language, plays the clear animation, and pays the clear reward only
 * the first time the stage is cleared. Back and close do nothing until OnBackkey enables them, and
 * then they return to the stage scene. The banner stays scaled to zero until PlayBannerVideo
 * tweens it in, and Release calls LevelClearPopup.ShowInter.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Extensions.CSharp;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class StageClearPopup : PopupBase
{
    [SerializeField] private Text wowTxt;
    [SerializeField] private Text countryTxt, c_countryTxt, c_randmarkTxt;
    [SerializeField] private Text coinTxt;
    [SerializeField] private Image countryImg;
    [SerializeField] private Image coinImg;
    [SerializeField] private Image nextBtn;
    [SerializeField] private ParticleSystem[] particle;
    [SerializeField] private Transform bannerVided;
    private Animator myAnim;

    private bool isBackkeyOn = false;

    public override void PreInit()
    {
        base.PreInit();
        myAnim = GetComponent<Animator>();
    }

    public override void Init()
    {
        base.Init();

        var wowTxtSdb = SdbManager.GetSdbOrNull<CountryData>().wowText;
        // stageIdx counts from 1, so stage 1 reads country entry 0.
        CountryClass country = SdbManager.GetSdbOrNull<CountryData>().countryDatas[(SolvingArea.Instance.currSL.stageIdx - 1)];
        CommonSetting commonSetting = SdbManager.GetSdbOrNull<CommonSetting>();
        UserInfo _userInfo = GameDataManager.userInfoCache;
        
        isBackkeyOn = false;

        //텍스트 셋팅
        countryTxt.text = country.countryName[_userInfo.currentLan] + " - " + country.randmarkName[_userInfo.currentLan];
        c_countryTxt.text = country.countryName[_userInfo.currentLan];
        c_randmarkTxt.text = country.randmarkName[_userInfo.currentLan];
        countryImg.sprite = country.cardSprite;
        wowTxt.color = country.textColor;
        // Picks a new random entry of wowText on every opening.
        wowTxt.text = wowTxtSdb.GetRandom();

        //색상 셋팅
        nextBtn.color = country.nextBtnColor;

        for (int i = 0; i < particle.Length; i++)
        {
            ParticleSystem.MainModule temp = particle[i].main;
            // In RandomColor mode, each particle starts with a random colour taken from
            // country.particleColor.
            temp.startColor = new ParticleSystem.MinMaxGradient(country.particleColor) { mode = ParticleSystemGradientMode.RandomColor };
        }

        // Restarts the clear animation from time 0 on layer 0 every time the popup opens.
        myAnim.PlayInFixedTime("StageClearPopup", 0, 0);

        // The cleared flag is looked up by the LevelMenu stage, while the country above comes from
        // the SolvingArea stage index. On a first clear the reward coins fly from the coin icon,
        // the amount is shown, and the flag is set in the user cache; a repeat clear shows 0.
        if (_userInfo.clearStage[_userInfo.currentLan].list[LevelMenu.Instance.stage - 1])
        {
            coinTxt.text = "0";
        }
        else
        {
            CoinManager.Instance.UpdateCoinUI(commonSetting.stageClearReward, coinImg.transform.position, 0.3f, 3f, 0);
            coinTxt.text = commonSetting.stageClearReward.ToString();
            _userInfo.clearStage[_userInfo.currentLan].list[LevelMenu.Instance.stage - 1] = true;
        }

        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.StageClear);

        bannerVided.localScale = Vector2.zero;
    }

    public override void Release()
    {
        base.Release();
        LevelClearPopup.Instance.ShowInter();
    }

    public override void OnPressedBackKey()
    {
        // Ignored until OnBackkey has run during this opening, because Init resets the flag.
        if (!isBackkeyOn) return;

        base.OnPressedBackKey();
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.STAGE);
    }

    public override void OnPressedCloseButton()
    {
        if (!isBackkeyOn) return;

        base.OnPressedCloseButton();
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.STAGE);
    }

    public void OnPressedWorldMapButton()
    {
        Singleton<PopupManager>.Instance.PopHidePopup();
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.WORLDMAP);
    }

    public void OnBackkey()
    {
        isBackkeyOn = true;
    }
    
    public void PlayStampSound()
    {
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Stamp);
    }

    public void PlayEffectSound()
    {
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.GiftBox);
    }

    public void PlayBannerVideo()
    {
        NewCrossPromotion.Pattern.Singleton<NewCrossPromotion.NewCrossPromotionManager>.Instance.ShowBannerVideo(1);
        // DOKill stops any tween still running on the banner, so a repeated call starts again from
        // the current scale: up to 1.1 over 0.3 s, then down to 0.9 over 0.1 s.
        bannerVided.DOKill();
        bannerVided.DOScale(new Vector3(1.1f, 1.1f), 0.3f).OnComplete(() =>
        {
            bannerVided.DOScale(new Vector3(0.9f, 0.9f), 0.1f);
        });
    }
}
