/*
 * Sets up the world map scene. PreInit publishes Instance, prepares the scroll view and a pool of
 * flag objects, and caches the stage and country data. Init refills the grid, places one flag per
 * reached stage at its country's position, and moves the balloon onto the last of them. The back
 * button returns to the stage scene and puts every flag back in the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class WorldMap : SceneBase
{
    [SerializeField]
    WorldMapScrollView scrollView;

    [SerializeField]
    Transform plagParent = null;

    [SerializeField]
    RectTransform hotAirBalloon = null;

    [SerializeField]
    PlagObj plagObj = null;
    ObjectPool<PlagObj> plagPool;

    List<CountryClass> countryDatas;
    ProtectedPromplems stageData;

    public static WorldMap Instance;

    public override void PreInit()
    {
        base.PreInit();
        Instance = this;

        scrollView.WorldMapScrollPreInit();
        CoinManager.Instance.SetColor(false);

        plagPool = new ObjectPool<PlagObj>(plagObj, "PlagObj", plagParent);

        stageData = Singleton<ProtectedPromplems>.Instance;
        countryDatas = SdbManager.GetSdbOrNull<CountryData>().countryDatas;
    }

    public override void Init()
    {
        base.Init();

        var userInfo = GameDataManager.userInfoCache;
        var maxStage = userInfo.maxSL[userInfo.currentLan].stageIdx;

        scrollView.WorldMapScrollInit();
        scrollView.RefreshWorldMapScrollView();
        
        CoinManager.Instance.SetColor(false);

        // Once every stage is passed, the count is reduced by one so the flags and balloon index
        // stay inside the country list.
        if (maxStage > stageData.stageData.Count)
        {
            maxStage = maxStage - 1;
        }

        for (int i = 0; i < maxStage; i++)
        {
            // Flags are popped on every Init. In this class, only OnPressedBackBtn pushes them
            // back.
            PlagObj playPlag = plagPool.Pop();
            playPlag.IsPlaying = false;
            // stageIdx is 1-based, so the current stage's flag is the one marked playing and given
            // particles. With stageIdx 3, flags 0, 1 and 2 are placed and flag 2 plays. After the
            // reduction above, no flag matches, because the loop stops before stageIdx - 1.
            if (i == userInfo.maxSL[userInfo.currentLan].stageIdx - 1)
            {
                playPlag.IsPlaying = true;
                playPlag.OnParticle();
            }

            playPlag.recTr.localPosition = countryDatas[i].plagPos;
        }

        // Needs maxStage to be at least 1. The balloon sits on the flag of the last placed stage.
        hotAirBalloon.anchoredPosition = countryDatas[maxStage - 1].plagPos;
    }

    public void OnPressedBackBtn()
    {
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.STAGE);
        plagPool.PushAll(false);
    }

    public override void OnPressedBackKey()
    {
        Singleton<SceneManager>.Instance.ChangeScene(SCENE_KIND.STAGE);
    }
}
