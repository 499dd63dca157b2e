/*
 * Shows the level-clear result and its gift gauge. Init fills the texts and colours from the
 * country of the current stage, plays the opening animation and counts the finished game.
 * UpdateGauge adds to the gauge of userInfo.currentLan, tweens the slider and the percentage, then
 * hands over to EndUpdateGauge, which plays LevelClearPopup3 and resets a full gauge, or plays
 * LevelClearPopup2 otherwise. userInfo follows GameDataManager.userInfoCache through Main's
 * updateUserInfo event. The close paths open STAGE_CLEAR when the stage is done; otherwise they go
 * through ShowInter and move on.
 */
using UnityEngine;
using RenneVio.Patterns;
using UnityEngine.UI;
using I2.Loc;
using RenneVio.Util;
using DG.Tweening;
using UnityEngine.Purchasing;
using RenneVio.Sdb;
using RenneVio.Extensions.Unity;
using RenneVio;
using RenneVio.Extensions.CSharp;
public class LevelClearPopup : PopupBase{
    [SerializeField]
    private Text wowTxt;
    [SerializeField]
    private Text levelTxt;
    [SerializeField]
    private Text gaugeTxt;
    [SerializeField]
    private Text coinTxt;
    [SerializeField]
    private Image nextBtn;
    [SerializeField]
    private ParticleSystem[] particle;
    [SerializeField]
    private ParticleSystem gaugeParticle;
    [SerializeField]
    private Slider giftGauge;
    [SerializeField]
    private Transform particlePos;
    [SerializeField]
    private Transform bannerVided;

    /// <summary>
    /// Animator on this GameObject; every state is started from time zero by name.
    /// </summary>
    private Animator myAnim;
    /// <summary>
    /// False from Init until OnBackkey runs; all three close paths return early while it is false.
    /// </summary>
    private bool isBackkeyOn;
    /// <summary>
    /// Makes ColectNext and CollectExit pay the reward only once per showing; Init resets it.
    /// </summary>
    private bool isBtnPress;
    /// <summary>
    /// Chooses whether UpdateGauge adds to the gauge or goes straight to EndUpdateGauge.
    /// </summary>
    private bool isUpdateGauge;
    private int val;

    private UserInfo userInfo;

    /// <summary>
    /// The setter also writes gaugeTxt, so the DOTween in UpdateGauge counts the label up step by
    /// step, e.g. 40%, 41% … 45%.
    /// </summary>
    public int Val{
        get{
            return val;
        }
        set{
            val = value;
            gaugeTxt.text = val.ToString()+"%";
        }
    }

    public bool IsUpdateGauge{
        set{
            isUpdateGauge = value;
        }
    }

    /// <summary>
    /// Set in PreInit; LuckyWhellPopup calls ShowInter through it.
    /// </summary>
    public static LevelClearPopup Instance;





    public override void PreInit(){
        base.PreInit();
        myAnim = GetComponent<Animator>();

        UpdateUserInfo();
        // Keeps userInfo pointing at the current cache object after it is replaced.
        Singleton<Main>.Instance.updateUserInfo+=UpdateUserInfo;
        giftGauge.value = userInfo.gauges[userInfo.currentLan];

        Instance = this;
    }

    public override void Init(){
        base.Init();
        var lists = SdbManager.GetSdbOrNull<CountryData>().wowText;
        // stageIdx is 1-based, so stage 1 reads countryDatas[0].
        var country = SdbManager.GetSdbOrNull<CountryData>().countryDatas[Singleton<SolvingArea>.Instance.currSL.stageIdx-1];

        // levelIdx is 0-based; levelIdx 0 is shown as level 1.
        levelTxt.text = GameUtil.ReplaceXX(ScriptLocalization.levelButton, Singleton<SolvingArea>.Instance.currSL.levelIdx+1);
        wowTxt.color = country.textColor;
        wowTxt.text = lists.GetRandom();

        nextBtn.color = country.nextBtnColor;
        
        for (int i = 0; i < particle.Length; i++)
        {
            var main = particle[i].main;
            // RandomColor mode makes each particle take a random colour from the particleColor
            // gradient.
            main.startColor = new ParticleSystem.MinMaxGradient( country.particleColor)
                            {
                                mode = ParticleSystemGradientMode.RandomColor
                            };
        }
        
        myAnim.PlayInFixedTime("LevelClearPopup",0,0f);
        // Resyncs the slider and the label with the stored gauge before any tween changes them.
        giftGauge.value = userInfo.gauges[userInfo.currentLan];
        Val = userInfo.gauges[userInfo.currentLan];
        gaugeTxt.text = userInfo.gauges[userInfo.currentLan]+"%";
        GameDataManager.Instance.SaveUserCache();
        coinTxt.text = GameUtil.ReplaceXX(ScriptLocalization.coin, 30);
        isBackkeyOn = false;
        isBtnPress = false;
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Clear);
        // The banner stays hidden at zero scale until PlayBannerVideo scales it up.
        bannerVided.localScale = Vector2.zero;
        // ShowInter reads this counter and shows an ad once it reaches 4.
        userInfo.gameEndCount++;
    }



    public override void Release(){
        base.Release();
    }

    public void OnPressedNextBtn(){
        // Stage clear opens STAGE_CLEAR and skips both the ad and the level advance; otherwise the
        // ad check runs and the next level loads.
        if(!isBackkeyOn)return;
        base.OnPressedCloseButton();
      
        if(Singleton<SolvingArea>.Instance.IsStageClear()){
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.STAGE_CLEAR, true);
            return;
        }
       base.OnPressedCloseButton();
       ShowInter();
        Singleton<SolvingArea>.Instance.GoNextLevel();
    }

    /// <summary>
    /// Same as the next button, except the non-clear case returns to the LEVEL scene.
    /// </summary>
    public override void OnPressedBackKey(){
        if(!isBackkeyOn)return;
        base.OnPressedBackKey();
      
        if(Singleton<SolvingArea>.Instance.IsStageClear()){
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.STAGE_CLEAR, true);
            return;
        }
        base.OnPressedBackKey();
        ShowInter();
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.LEVEL);
    }

    public override void OnPressedCloseButton(){
        if(!isBackkeyOn)return;
       base.OnPressedCloseButton();
      
        if(Singleton<SolvingArea>.Instance.IsStageClear()){
            Singleton<PopupManager>.Instance.ShowPopup(PopupType.STAGE_CLEAR, true);
            return;
        }
       base.OnPressedCloseButton();
       ShowInter();
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.LEVEL);
    }

    /// <summary>
    /// Adds 5 and clamps to 0..100, so 95 and 98 both become 100. The slider tween takes 0.5 s and
    /// calls EndUpdateGauge; the label tween takes 0.7 s.
    /// </summary>
    public void UpdateGauge(){
        if(isUpdateGauge){
        userInfo.gauges[userInfo.currentLan] += 5;
        userInfo.gauges[userInfo.currentLan] = Mathf.Clamp(userInfo.gauges[userInfo.currentLan] ,0,100);
        // gameCnt is the per-language count of gauge fills; it is saved and then reported as the
        // high score.
        userInfo.gameCnt[userInfo.currentLan]++;
        
         gaugeParticle.Play();
         Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Gauge);
         giftGauge.DOValue(userInfo.gauges[userInfo.currentLan], 0.5f)
                                                 .OnComplete(()=>{
                                                    EndUpdateGauge();
                                                 });
        DOTween.To(()=> Val,
        x=>Val = x,
        userInfo.gauges[userInfo.currentLan],0.7f);                                                                          
        GameDataManager.Instance.SaveUserCache();
        Singleton<GameServiceManager>.Instance.ReportHighScore(userInfo.gameCnt[userInfo.currentLan]);
        return;
        }
        // With the flag off, the gauge is unchanged and only the ending animation plays.
        EndUpdateGauge();
    }

    public void EndUpdateGauge(){
                gaugeTxt.text = userInfo.gauges[userInfo.currentLan]+"%";
                
                gaugeParticle.Stop();
                 // A full gauge resets to 0 and is saved at once. The coin buttons stay blocked
                 // until a popup's Release clears isBlockBtn.
                 if (userInfo.gauges[userInfo.currentLan] >= 100) {
                    myAnim.PlayInFixedTime("LevelClearPopup3",0,0f);
                    userInfo.gauges[userInfo.currentLan] = 0;
                    GameDataManager.Instance.SaveUserCache();
                     CoinManager.Instance.isBlockBtn = true;
                    return;
                }
                myAnim.PlayInFixedTime("LevelClearPopup2",0,0f);
    }

    public void OnLuckyWheelPopup(){
       
        Singleton<PopupManager>.Instance.ShowPopup(PopupType.LUCKY_WHEEL);
    }

    public void OnBackkey(){
        isBackkeyOn = true;
    }

    public void GetCoin(){
        var common = SdbManager.GetSdbOrNull<CommonSetting>();
        // Pays CommonSetting.gaugeReward coins, animated from particlePos.
        CoinManager.Instance.UpdateCoinUI(common.gaugeReward, particlePos.position, 0.5f, 0f, 0f);

    }

    /// <summary>
    /// Grants the gauge reward once, opens LUCKY_WHEEL and hides this popup 1 s later through
    /// Invoke by method name.
    /// </summary>
    public void ColectNext(){
        if(isBtnPress)return;
        isBtnPress = true;
        GetCoin();
        Singleton<PopupManager>.Instance.ShowPopup(PopupType.LUCKY_WHEEL, true);
        Invoke("HideThisPopup",1f);
    }

    public void CollectExit(){
        if(isBtnPress)return;
        isBtnPress = true;
        GetCoin();
        Singleton<PopupManager>.Instance.ShowPopup(PopupType.LUCKY_WHEEL, true);
        Invoke("HideThisPopup",1f);
        
    }

    public void HideThisPopup(){
        Singleton<PopupManager>.Instance.PopHidePopup();
    }

    public void SetReview(){
        // Compares StageLevel values. isReview is saved, so the rating prompt appears at most once
        // per saved cache.
        if(userInfo.maxSL[userInfo.currentLan]>=new StageLevel(1,20)&&!GameDataManager.userInfoCache.isReview){
            Singleton<NotificationManager>.Instance.TestRateApp();
            GameDataManager.userInfoCache.isReview = true;
            GameDataManager.Instance.SaveUserCache();
        }
    }

    public void PlaySound(){
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.GiftBox);
    }

    public void PlayFullSound(){
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.FullGauge);
    }

    /// <summary>
    /// Nothing happens until maxSL reaches StageLevel(1,6). At that point gameEndCount is set to 4,
    /// so the first eligible call shows an ad. After that, an ad shows whenever the count is at
    /// least 4, SDK init is done and an ad is ready, and the count resets to 0. Each Init adds 1,
    /// so an ad appears about every fourth clear. If no ad is ready, one is loaded when AdManager
    /// is initialized.
    /// </summary>
    public void ShowInter(){
        if(!userInfo.isInterFirst){
            if(userInfo.maxSL[userInfo.currentLan] >= new StageLevel(1,6)){
                userInfo.isInterFirst = true;
                userInfo.gameEndCount = 4;
            }
            else{
                return;
            }
        }
       if(userInfo.gameEndCount >= 4 && Singleton<AdManager>.Instance.IsInit && IronSource.Agent.isInterstitialReady()){
            userInfo.gameEndCount = 0;
           GameDataManager.Instance.SaveUserCache();
          // With isForTestFlight set, the counter still resets but no ad is shown.
          if(!Singleton<Main>.Instance.commonSetting.isForTestFlight)
            Singleton<AdManager>.Instance.ShowInterstitial(null);
       }
       else if(Singleton<AdManager>.Instance.IsInit){
          IronSource.Agent.loadInterstitial();
       }
    }

    public void UpdateUserInfo(){
        userInfo = GameDataManager.userInfoCache;
    }

    public void PlayBannerVideo(){
        // No banner video is shown when the stage is cleared.
        if(Singleton<SolvingArea>.Instance.IsStageClear()) {
            return;
        } 
        NewCrossPromotion.Pattern.Singleton<NewCrossPromotion.NewCrossPromotionManager>.Instance.ShowBannerVideo();
        // Kills earlier scale tweens so repeated calls don't stack. The banner overshoots to 1.1,
        // then settles at 0.9.
        bannerVided.DOKill();
        bannerVided.DOScale(new Vector3(1.1f,1.1f),0.3f).OnComplete(()=>{
            bannerVided.DOScale(new Vector3(0.9f,0.9f),0.1f);
        });
    }

}
