/*
 * A grid adapter that lists the levels of the stage chosen in LevelMenu. RefreshLevelScrollView
 * sets the cell count from that stage's level list, rebuilds the cells and scrolls toward the
 * saved level. Each visible cell is then set up through UpdateCellViewsHolder, and a press starts
 * that level in game.
 */
using UnityEngine;
using UnityEngine.UI;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using RenneVio.Patterns;
using RenneVio.Sdb;

public class LevelScroll : GridAdapter<GridParams,LevelViewsHolder>
{
    [SerializeField]
    private RectTransform contentTrs;

    private bool isInit;
    private LevelMenu levelMenu;
    private RectTransform recTr;

    public LevelCellModel[] levelCellData { get; private set; }

    public void LevelScrollPreInit() {
        // A count of 100 is used until RefreshLevelScrollView replaces it with the stage's level
        // count.
        _CellsCount = 100;
        levelMenu = LevelMenu.Instance;
    }

    public void LevelScrollInit() {
        isInit = true;
        recTr = GetComponent<RectTransform>( );
    }

    public void LevelScrollRelease() {
        isInit = false;
    }

    public void RefreshLevelScrollView( ) {
        _CellsCount = Singleton<ProtectedPromplems>.Instance.stageData[LevelMenu.Instance.stage].list.Count;
        levelCellData = new LevelCellModel[_CellsCount];

        UserInfo userInfo = GameDataManager.userInfoCache;

        for(int i = 0; i < levelCellData.Length; i++) {
            levelCellData[i] = CreateNewLevelCellModel(i);
        }

        Refresh();

        int viewIdx = 0;
        float contentHeight = 0.0f;
        // Only the saved furthest stage scrolls automatically: levelIdx 12 gives 12 * 0.2 = 2.4,
        // which is cut to viewIdx 2.
        if(LevelMenu.Instance.stage == userInfo.maxSL[userInfo.currentLan].stageIdx) {
            viewIdx = (int)(userInfo.maxSL[userInfo.currentLan].levelIdx * 0.2f);
        }

        // The limit is the content height minus the screen height plus the view height. When the
        // limit is negative the content stays at 0. Otherwise viewIdx 2 gives 200 * 2 + 20 = 420,
        // clamped to that limit.
        if((contentTrs.sizeDelta.y - (Screen.height + recTr.sizeDelta.y)) < 0.0f) {
            contentHeight = 0.0f;
        } else {
            contentHeight = 200 * viewIdx + 20;
            contentHeight = Mathf.Clamp(contentHeight,0.0f,(contentTrs.sizeDelta.y - (Screen.height + recTr.sizeDelta.y)));
        }
        contentTrs.anchoredPosition = new Vector2(0.0f,contentHeight);
    }

    protected override void UpdateCellViewsHolder(LevelViewsHolder viewsHolder) {
        // Cells built before LevelScrollInit are left untouched.
        if(!isInit) {
            return;
        }
        viewsHolder.levelCell.InitLevelCell( viewsHolder.ItemIndex, OnPressedLevelButton );
    }

    private void OnPressedLevelButton(int cellIdx) {
        Singleton<SolvingArea>.Instance.SetStageAndLevel(new StageLevel( LevelMenu.Instance.stage, cellIdx));
        Singleton<SceneManager>.Instance.ChangeScene( SCENE_KIND.INGAME );
    }

    private LevelCellModel CreateNewLevelCellModel(int itemIdx) {
        return new LevelCellModel {
            skinIdx = itemIdx,
        };
    }
}

public class LevelCellModel {
    public int skinIdx;
}
