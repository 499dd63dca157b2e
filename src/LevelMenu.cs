/*
 * Shows the level selection screen for one stage. PreInit registers the static Instance and
 * prepares the grid, then Init fills the grid, title and background for the value in the stage
 * field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class LevelMenu : SceneBase	{
    [SerializeField]
    private LevelScroll levelScroll;
    [SerializeField]
    private Text randMarkTxt;
    [SerializeField]
    private Image bgImg;

    private List<CountryClass> countryDatas;

    public static LevelMenu Instance;
    public int stage;

    public override void PreInit() {
        base.PreInit();
        // This must be set before LevelScrollPreInit, which reads LevelMenu.Instance.
        Instance = this;
        levelScroll.LevelScrollPreInit();
        countryDatas = SdbManager.GetSdbOrNull<CountryData>().countryDatas;
    }
    public override void Init() {
        base.Init();
        levelScroll.LevelScrollInit();
        levelScroll.RefreshLevelScrollView();
        randMarkTxt.text = GameUtil.ReplaceXX(I2.Loc.ScriptLocalization.stageTitle, stage);
        // stage must already be at least 1 here, since the color table is read at stage - 1.
        bgImg.color = countryDatas[stage - 1].lockBtnColor[1];
        CoinManager.Instance.OffCoinBar( );
    }

    public void OnPressedBackBtn() {
        Singleton<SceneManager>.Instance.ChangeScene( SCENE_KIND.STAGE);
    }

    public override void OnPressedBackKey() {
        Singleton<SceneManager>.Instance.ChangeScene( SCENE_KIND.STAGE );
    }
}
