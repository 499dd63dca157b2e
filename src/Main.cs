/*
 * Startup singleton for the game. In Start it sets up display settings, loads user data and then
 * initialises each manager and third-party SDK in a fixed order. It also keeps references to the
 * current language's lists from the user cache, which RefreshData updates. RemoveAd reads and
 * writes the saved no-ads flag, hides the remove-ads button and saves right away.
 */
using System.Collections.Generic;
using UnityEngine;
using RenneVio.Util;
using RenneVio.Sdb;
using RenneVio.Patterns;
using NewCrossPromotion;
using System;
using UnityEngine.UI;
using static PopupType;

public class Main : Singleton<Main>
{
    public CommonSetting commonSetting;
    public CoinManager coinManager;
    public GameObject removeAdBtn;

    public UserInfo userInfo;
    public List<Vector2> hintList;
    public List<BonusData> gettedBonusWords;
    public List<string> bonusDictionary;
    public List<bool> clearStage;
    public Text text;

    public Action updateUserInfo;

    // bool
    public bool RemoveAd
    {
        // The value comes from the cache, so a restored cache changes it without this setter
        // running.
        get { return GameDataManager.userInfoCache.isRemovedAd; }
        set
        {
            GameDataManager.userInfoCache.isRemovedAd = value;
            removeAdBtn.SetActive(!value);
            GameDataManager.Instance.SaveUserCache(true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Turning off the logger silences every later Debug.Log, including the ones in this class.
        Debug.unityLogger.logEnabled = false;

        // The camera size comes from a portrait reference resolution of 1080 by 1920.
        Camera.main.orthographicSize = DeviceUtil.GetOrthgraphicSize(new Vector2(1080f, 1920f));
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;

        // 전체 매니저 인스턴스 생성
        GameDataManager.Instance.PreInit();
        ProtectedPromplems.Instance.PreInit();

        // The data manager's PreInit runs first, so the user cache exists before userInfo and
        // RefreshData read it.
        userInfo = GameDataManager.userInfoCache;
        RefreshData();
        // 스테이지 데이터 초기화
        if (commonSetting.isTestMode)
        {
            for (int i = 0; i < 3; i++)
            {
                // In test mode every stage is marked cleared, and the highest stage is set one
                // past the last stage with level 0.
                GameDataManager.userInfoCache.maxSL[i] = new StageLevel(ProtectedPromplems.Instance.allStageData[i].Count + 1, 0);
                GameDataManager.userInfoCache.clearStage[i].list.Clear();
                for (int j = 0; j < ProtectedPromplems.Instance.allStageData[i].Count; j++)
                {
                    GameDataManager.userInfoCache.clearStage[i].list.Add(true);
                }
            }
        }

        // 사운드 매니저 초기화
        Singleton<SoundManager>.Instance.InitSoundManager(true);

        // 구글 게임서비스 초기화
        Singleton<GameServiceManager>.Instance.InitGameServiceManager();
        CloudServiceManager.Instance.InitCloudServiceManager();

        // 결제 매니저 초기화
        Singleton<BillingManager2>.Instance.InitBillingManager2();

        // 백키 매니저 초기화
        Singleton<BackKeyManager>.Instance.InitBackKeyManager();

        // 애드 매니저 초기화
        if (!commonSetting.isForTestFlight)
            Singleton<AdManager>.Instance.InitAdManager();

        // 푸시 알림 초기화
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null).EndInit();
        Singleton<NotificationManager>.Instance.InitNotificationManager();

        // 코인 매니저 초기화
        coinManager.PreInit();

        // 씬 매니저 초기화
        Singleton<SceneManager>.Instance.InitSceneManager();

        // 팝업 매니저 초기화
        Singleton<PopupManager>.Instance.PreInit();



        Debug.Log("[DB] MAIN START DONE");

        // 크로스 프로모션 초기화
        StartCoroutine(Singleton<NewCrossPromotionManager>.Instance.InitNewCrossPromotionManager(false));

        // TNK 앱 설치량 체크
        TnkAd.Plugin.Instance.applicationStarted();

        // 페이스횩 초기화
        if (!Facebook.Unity.FB.IsInitialized)
        {
            // The SDK is initialised only on the first run. Later runs only report an app
            // activation.
            Facebook.Unity.FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            Facebook.Unity.FB.ActivateApp();
        }

        // 에프스 플라이어 초기화
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");

        if (SdbManager.GetSdbOrNull<CommonSetting>().isAdDebug)
            AppsFlyer.setIsDebug(true);

        AppsFlyer.setAppID("com.RenveTo.WordTower2");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }

    void InitCallback()
    {
        // The init callback runs whether setup succeeded or not, so activation is reported only
        // once the SDK says it is initialised.
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
            Debug.Log("[DB] SUCCES CONNECT FACEBOOK!!");
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        // The game is frozen while hidden by the SDK's overlay and resumed when it returns.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    public void ShowRanking()
    {
        Singleton<GameServiceManager>.Instance.ShowHighScoreRanking();
    }

    public void RefreshData()
    {
        // 로컬 언어에 해당하는 정보들로 갱신 시켜주는 함수
        hintList = userInfo.hintList[userInfo.currentLan].list;
        // These fields are read from whatever the current language's entries return at call time.
        // Call this again after currentLan changes, or they keep pointing at the old language's
        // data.
        gettedBonusWords = userInfo.gettedBonusWords[userInfo.currentLan].list;
        bonusDictionary = userInfo.bonusDictionary[userInfo.currentLan].list;
        clearStage = userInfo.clearStage[userInfo.currentLan].list;
    }

    public void OpenNaver()
    {
        Application.OpenURL("http://naver.com");
    }

    public void Reset()
    {
        // Each call flips the flag. The app quits only on the call that sets it to true.
        commonSetting.isAllDataRemove = !commonSetting.isAllDataRemove;
        if (commonSetting.isAllDataRemove)
        {
            Application.Quit();
        }
    }

    private void Update()
    {
        // Pressing S opens the cloud-restore question popup.
        if (Input.GetKeyDown(KeyCode.S))
        {
            Singleton<PopupManager>.Instance.ShowPopup(ASYNC_ASK, true);
        }
    }
}
