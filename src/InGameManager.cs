using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class InGameManager : SceneBase
{
    /// <summary>
    /// Static handle to the active scene instance; it is assigned only in PreInit, so it is unset
    /// before the scene's first PreInit.
    /// </summary>
    public static InGameManager Instance;

    [SerializeField] SolvingArea solvingArea;

    [SerializeField] RectTransform adsBtn;
    [SerializeField] GameObject[] adsBtns;
    public BgImageParent imageParent;

    public int gameClearCnt;

    public override void PreInit()
    {
        base.PreInit();
        Instance = this;
        // Hides the reward button first. In test-flight builds the next call shows it, because
        // AdsBtnChange forces it on whatever argument it gets.
        AdsBtnChange(false);
        if (Main.Instance.commonSetting.isForTestFlight)
        {
            AdsBtnChange(true);
        }
        solvingArea.PreInit();
        imageParent.PreInit();
        // Subscribes only when the availability table exists, so the button then follows
        // coin-reward availability as it changes.
        if (AdManager.Instance.adListener.OnChangedRewardAvailablity != null)
        {
            AdManager.Instance.adListener.OnChangedRewardAvailablity[RewardPlacement.GetCoin] += AdsBtnChange;
        }

        // Restores the saved clear count, or 0 on first run.
        gameClearCnt = PlayerPrefs.GetInt("gameClearCnt", 0);
    }

    public override void Init()
    {
        base.Init();

        solvingArea.InitSolvingArea();

        imageParent.Init();

        CoinManager.Instance.OnCoinBar(0);
        CoinManager.Instance.SetColor(true);

        Debug.Log("[DB] INGAME INIT!!!!!!");

        if (!GameDataManager.userInfoCache.isPlayedTutorial)
        {
            PopupManager.Instance.ShowPopup(PopupType.TUTORIAL, true);
        }
        // This tutorial needs both its unseen flag and a language value of exactly 2, and can open
        // alongside the first tutorial.
        if(!GameDataManager.userInfoCache.isPlayedTutorial4 && GameDataManager.userInfoCache.currentLan == 2)
        {
            PopupManager.Instance.ShowPopup(PopupType.TUTORIAL4, true);
        }

    }

    public override void Release()
    {
        base.Release();

        if (!Main.Instance.commonSetting.isForTestFlight)
        {
            AdManager.Instance.ShowBanner(false);
        }
        solvingArea.ReleaseSolvingArea();

        imageParent.Release();
    }

    public void OnPressedBackBtn()
    {
        // Stores the current stage index before the scene switch, so the level menu can use it.
        LevelMenu.Instance.stage = solvingArea.currSL.stageIdx;
        SceneManager.Instance.ChangeScene(SCENE_KIND.LEVEL);
    }
    
    public override void OnPressedBackKey()
    {
        // Ignores the back key while this scene's canvas group isn't blocking raycasts.
        if (!group.blocksRaycasts)
            return;

        LevelMenu.Instance.stage = solvingArea.currSL.stageIdx;
        SceneManager.Instance.ChangeScene(SCENE_KIND.LEVEL);
    }

    public void OnPressedBonusBtn()
    {
        PopupManager.Instance.ShowPopup(PopupType.BONUS, false);
    }

    public void OnPressedAdsBtn()
    {
        if (!Main.Instance.commonSetting.isForTestFlight) {
            // GetAdReward runs as the success callback. Test-flight builds skip the video and
            // grant the reward at once.
            AdManager.Instance.ShowRewardVideo(RewardPlacement.GetCoin, GetAdReward, null);
        } 
        else
        {
            GetAdReward();
        }
    }

    public void GetAdReward()
    {
        // Uses the configured reward amount, with the coin animation starting from the reward
        // button's position.
        CoinManager.Instance.UpdateCoinUI(SdbManager.GetSdbOrNull<CommonSetting>().adReward, adsBtn.position, 0.5f, 0.0f, 0.0f);
    }

    public void AdsBtnChange(bool _isOn)
    {
        // For example, availability true and not capped gives true, which shows adsBtns[0] and
        // hides adsBtns[1]; the array needs at least two entries.
        bool isAllow = _isOn && !AdManager.Instance.IsCapped(RewardPlacement.GetCoin);
        if (Main.Instance.commonSetting.isForTestFlight)
        {
            isAllow = true;
        }
        adsBtns[0].SetActive(isAllow);
        adsBtns[1].SetActive(!isAllow);
    }
}

/// <summary>
/// Serializable wrapper whose constructor makes the list non-null from the start.
/// </summary>
[System.Serializable]
public class StringList
{
    public List<string> list;
    public StringList()
    {
        list = new List<string>();
    }
}
