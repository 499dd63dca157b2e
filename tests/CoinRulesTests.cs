/*
 * Checks, inside the test process, the rules the coin jobs use: weighted random picks, how billing
 * ids map to coin packs, rewarded-video and interstitial callbacks with placement capping, and
 * where the coin particles fly. Each test first calls Start, which gives it a fresh engine, an
 * English user and its own data folder. The ad tests go through Ads, which also clears every
 * IronSource event handler before building an AdManager, so handlers left by earlier tests cannot
 * fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the coin jobs rest on: weighted picks, the billing ids, the ad callbacks and capping,
/// the coin particles.
/// </summary>
[Collection("Engine")]
public class CoinRulesTests
{
    [Fact]
    public void WeightedPicks_LandOnEachEntryByItsWeight_TheWheelsAndTheDailyGifts()
    {
        Start();
        // The weights 1, 0 and 3 add up to 4. Entry 0 should come up about 1/4 of 4000 times, near
        // 1000, and the zero-weight entry should never come up.
        var wheel = new[] { new ValuePercent { val = 10, per = 1 }, new ValuePercent { val = 20, per = 0 }, new ValuePercent { val = 30, per = 3 } };
        var picks = new int[3];
        for (int i = 0; i < 4000; i++)
            picks[ValuePercent.ReturnRandomIndex(wheel)]++;
        Assert.Equal(0, picks[1]);
        Assert.InRange(picks[0], 800, 1200);

        var gift = (DailyRewardPopup)SceneBuilder.Build(typeof(DailyRewardPopup), "daily", null, 0);
        gift.valuePercents = new List<ValuePercent> { new ValuePercent { val = 10, per = 1 }, new ValuePercent { val = 20, per = 1 } };
        // The popup's private animator field is pointed at its own Animator before Init runs.
        SceneBuilder.Set(gift, "myAnim", gift.GetComponent<Animator>());
        var shown = new List<string>();
        for (int i = 0; i < 400; i++)
        {
            // Each round calls Init and then presses the box, so every round makes a fresh pick.
            gift.Init();
            gift.OnPressedGiftBox();
            shown.Add(((Text)SceneBuilder.Field(gift, "coinText")).text);
        }
        Assert.Equal(400, shown.Count(t => t == "10 Coins" || t == "20 Coins"));
        // The two weights are equal, so about half of the 400 picks, near 200, should read "10
        // Coins".
        Assert.InRange(shown.Count(t => t == "10 Coins"), 140, 260);
    }

    [Fact]
    public void BillingListener_TellsACoinPackByTheLastDigitOfItsId_AndIgnoresOtherProducts()
    {
        Start();
        var listener = new GameObject("billing").AddComponent<BillingListener>();
        var packs = new List<int>();
        listener.OnBuyedCoin += packs.Add;
        // The pack index is the id's last digit minus one: coin_pack1 gives 0 and com.game.coin5
        // gives 4. A non-coin id and a NonConsumable product raise nothing.
        listener.OnBuyed(ProductType.Consumable, "coin_pack1");
        listener.OnBuyed(ProductType.Consumable, "com.game.coin5");
        listener.OnBuyed(ProductType.Consumable, "gem_pack2");
        listener.OnBuyed(ProductType.NonConsumable, "coin_pack3");
        Assert.Equal(new[] { 0, 4 }, packs);
    }

    [Fact]
    public void RewardedVideo_PaysOnceOnItsRewardFailsOnceWithout_AndIsRefusedWhileShowingOrCapped()
    {
        var ads = Ads();
        var buttons = new Dictionary<RewardPlacement, bool>();
        foreach (RewardPlacement placement in Enum.GetValues(typeof(RewardPlacement)))
            ads.adListener.OnChangedRewardAvailablity[placement] += on => buttons[placement] = on;
        IronSource.Agent.cappedPlacements.Add("LuckyWheel");
        // The short wait lets the availability events arrive: the capped LuckyWheel reports false
        // and GetCoin reports true.
        EngineHost.Wait(0.1f);
        Assert.True(buttons[RewardPlacement.GetCoin]);
        Assert.False(buttons[RewardPlacement.LuckyWheel]);

        int paid = 0, failed = 0;
        // A show on a capped placement is refused, and neither of its callbacks ever runs.
        ads.ShowRewardVideo(RewardPlacement.LuckyWheel, () => paid += 100, () => failed += 100);
        Assert.False(ads.isRewardVideoShown);
        ads.ShowRewardVideo(RewardPlacement.GetCoin, () => paid++, () => failed++);
        // A second show while one is already running is refused, so the +10 never happens.
        ads.ShowRewardVideo(RewardPlacement.GetCoin, () => paid += 10);
        EngineHost.Wait(0.1f);
        IronSourceEvents.onRewardedVideoAdClosedEvent();
        Assert.Equal((1, 0), (paid, failed));

        // With the rewarded handler cleared, no reward is recorded before the close, so the close
        // runs the fail callback instead.
        IronSourceEvents.onRewardedVideoAdRewardedEvent = null;
        ads.ShowRewardVideo(RewardPlacement.GetCoin, () => paid++, () => failed++);
        EngineHost.Wait(0.1f);
        IronSourceEvents.onRewardedVideoAdClosedEvent();
        Assert.Equal((1, 1), (paid, failed));
    }

    [Fact]
    public void Interstitial_CallsBackOnceWhenClosed_AtOnceWhenNoneIsReadyCappedOrAdsRemoved()
    {
        var ads = Ads();
        int done = 0;
        EngineHost.Wait(0.1f);
        ads.ShowInterstitial(() => done++);
        // This call comes while the first interstitial is still open, so its callback runs at once
        // (done = 10). The first callback waits for the close (done = 11).
        ads.ShowInterstitial(() => done += 10);
        Assert.Equal(10, done);
        EngineHost.Wait(0.1f);
        IronSourceEvents.onInterstitialAdClosedEvent();
        Assert.Equal(11, done);

        IronSource.Agent.cappedPlacements.Add("DefaultInterstitial");
        ads.ShowInterstitial(() => done += 100);
        IronSource.Agent.cappedPlacements.Clear();
        GameDataManager.userInfoCache.isRemovedAd = true;
        ads.ShowInterstitial(() => done += 1000);
        Assert.Equal(1111, done);
        // The capped call and the removed-ads call both returned at once (1111 in total), and the
        // interstitial is still ready afterwards.
        Assert.True(IronSource.Agent.isInterstitialReady());
    }

    [Fact]
    public void CoinParticles_FlyFromWhereTheCoinsCameToTheCounter()
    {
        Start();
        var attractor = (ParticleAttractorLinear)SceneBuilder.Build(typeof(ParticleAttractorLinear), "coins", null, 0);
        var counter = (Transform)SceneBuilder.Field(attractor, "_target");
        // The counter is detached from its parent and placed at y = 800.
        counter.SetParent(null, false);
        counter.position = new Vector3(0, 800, 0);
        attractor.Init(new Vector2(0, -800));
        EngineHost.Wait(0.5f);
        var particles = new ParticleSystem.Particle[10];
        int alive = attractor.GetComponent<ParticleSystem>().GetParticles(particles);
        Assert.True(alive > 0);
        // After half a second, every live particle lies between y = 0 and just above the counter.
        Assert.All(particles.Take(alive), p => Assert.InRange(p.position.y, 0f, 805f));
    }

    /// <summary>
    /// A forgotten engine, silent logs, a new English user saved in a folder of the test's own.
    /// </summary>
    static void Start()
    {
        // The GameRun is used here only for its fresh temporary data folder.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", new GameRun().dataDir);
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "English");
        EngineHost.Reset();
        Debug.unityLogger.logEnabled = false;
        // currentLan 1 is English, matching the Level helper's numbering.
        GameDataManager.userInfoCache = new UserInfo { currentLan = 1 };
    }

    /// <summary>
    /// An AdManager brought up as Main brings it up, on the ad network's stand-in with nothing capped.
    /// </summary>
    static AdManager Ads()
    {
        Start();
        // Resets every public static IronSource event field to null.
        foreach (var handler in typeof(IronSourceEvents).GetFields())
            handler.SetValue(null, null);
        IronSource.Agent.cappedPlacements.Clear();
        new GameObject("Main").AddComponent<Main>().gameObject.SetActive(false);
        var ads = new GameObject("AdManager").AddComponent<AdManager>();
        ads.InitAdManager();
        return ads;
    }
}
