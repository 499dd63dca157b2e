/*
 * Runs the main stage screen. PreInit caches the user info and keeps it current through Main's
 * updateUserInfo event. Init scrolls to the saved stage, shows the coin bar, and opens whichever
 * tutorial, daily reward and cross promotion items apply.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class StageMenu : SceneBase {

    [SerializeField]
    private StageScrollView scrollView;
    [SerializeField]
    private GameObject adsBtn;
        
    private UserInfo userInfo;
    public override void PreInit() {
        base.PreInit();
        UpdateUserInfo( );
        Singleton<Main>.Instance.updateUserInfo += UpdateUserInfo;

        scrollView.PreInit();
        // This is evaluated only here, not on Init.
        adsBtn.SetActive( !userInfo.isRemovedAd);
        
    }
    public override void Init() {
        base.Init();
        
        // The saved stage minus one is passed, so saved stage 1 gives index 0.
        int idx = userInfo.maxSL[userInfo.currentLan].stageIdx - 1;
        scrollView.InitStageScrollView(idx );
        
        CoinManager.Instance.OnCoinBar();
        CoinManager.Instance.SetColor(false);

        if(!userInfo.isPlayedTutorial3) {
            PopupManager.Instance.ShowPopup(PopupType.TUTORIAL3,false);
        }
        
        // Only the date parts are compared, so a reward taken late yesterday lets the popup show
        // right after local midnight.
        if(System.DateTime.Now.Date > userInfo.lastGetRewardTime.Date) {
            PopupManager.Instance.ShowPopup( PopupType.DAILY,true );
        }
        // Cross promotion ads are skipped on the first access.
        if(!GameDataManager.Instance.isFirstAcces) {
            Debug.Log( "[DB] IN INTER!!" );
            NewCrossPromotion.Pattern.Singleton<NewCrossPromotion.NewCrossPromotionManager>.Instance.ShowIntersitial( );
            StartCoroutine( NewCrossPromotion.Pattern.Singleton<NewCrossPromotion.NewCrossPromotionManager>.Instance.ShowVideo( 0.0f ) );
        }
    }


    public void OnPressedWordMapBtn() {
        SceneManager.Instance.ChangeScene( SCENE_KIND.WORLDMAP );
    }

    public override void OnPressedBackKey() {
        // The back key on this screen exits the app instead of changing scene.
        Application.Quit( );
    }

    public void OnPressedStorePopup() {
        PopupManager.Instance.ShowPopup(PopupType.STORE, false);
    }
    
    public void OnPressedBonusPopup() {
        PopupManager.Instance.ShowPopup(PopupType.DICTIONARY, false);
    }

    public void OnPressedSettingPopup() {
        PopupManager.Instance.ShowPopup(PopupType.SETTING, false);
    }

    public void OnPressedAdsRemovePopup() {
        PopupManager.Instance.ShowPopup(PopupType.AD_REMOVE,false);
    }
    public void UpdateUserInfo( ) {
        userInfo = GameDataManager.userInfoCache;
    }
}
