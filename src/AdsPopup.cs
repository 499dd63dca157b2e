/*
 * Popup that rewards coins for watching a rewarded video, or sends the player to the store
 * instead. PreInit sets the button state and subscribes to the ad listener's availability changes
 * for the coin placement. Each time the popup opens, Init fills in the reward amount. Pressing the
 * ad button plays the video and credits coins from its callback. In the test-flight build the
 * video is skipped and coins are granted at once.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using RenneVio;
using RenneVio.Patterns;
using RenneVio.Sdb;

/// <summary>
/// 광고 팝업
/// </summary>
public class AdsPopup : PopupBase
{
    [SerializeField] private Text ment;
    [SerializeField] private GameObject[] adsBtns;

    public override void PreInit()
    {
        // 싱글톤 팝업 매니저에 자신을 등록.
        base.PreInit();

        // 각종 이벤트 및 리스너 등록
        ChangeBtn(false);
        if (Singleton<Main>.Instance.commonSetting.isForTestFlight)
        {
            ChangeBtn(true);
        }
        if (Singleton<AdManager>.Instance.adListener.OnChangedRewardAvailablity != null)
        {
            // From now on, the ad listener drives ChangeBtn whenever reward availability changes.
            // The subscription is only made if the placement table already exists when PreInit
            // runs.
            Singleton<AdManager>.Instance.adListener.OnChangedRewardAvailablity[RewardPlacement.GetCoin] += ChangeBtn;
        }
    }

    public override void Init()
    {
        base.Init();
        ment.text = GameUtil.ReplaceXX(ScriptLocalization.showAdDesc, SdbManager.GetSdbOrNull<CommonSetting>().adReward);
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

    public void OnPressedAdsBtn()
    {
        // In the test-flight build the ad manager is never initialised (see Main.Start), so
        // GetCoin is called directly instead of going through a video.
        if (!Singleton<Main>.Instance.commonSetting.isForTestFlight)
            Singleton<AdManager>.Instance.ShowRewardVideo(RewardPlacement.GetCoin, GetCoin);
        else
            GetCoin();
    }

    public void GetCoin()
    {
        CoinManager.Instance.UpdateCoinUI(SdbManager.GetSdbOrNull<CommonSetting>().adReward, transform.position, 0.5f);
        OnPressedCloseButton();
    }

    public void OnPressedStore()
    {
        // The current popup is hidden first so the store opens in its place rather than stacking
        // on top.
        PopupManager.Instance.PopHidePopup(false);
        PopupManager.Instance.ShowPopup(PopupType.STORE);
    }

    public void ChangeBtn(bool _isOn)
    {
        // Ads are offered only when a video is available and the placement is not capped. For
        // example, an available but capped placement gives false, so the alternate button (index
        // 1) is shown.
        bool useAds = _isOn && !Singleton<AdManager>.Instance.IsCapped(RewardPlacement.GetCoin);

        if (Singleton<Main>.Instance.commonSetting.isForTestFlight)
            useAds = true;
        adsBtns[0].SetActive(useAds);
        adsBtns[1].SetActive(!useAds);
    }

}
