/*
 * Feeds the world map grid adapter with one cell per stage, each bound to a WorldMapCell when the
 * adapter updates its views holder. Cells are filled only after WorldMapScrollInit sets isInit. A
 * press opens the world map popup for that country.
 */
using UnityEngine;
using UnityEngine.UI;
using frame8.Logic.Misc.Visual.UI;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using I2.Loc;
using RenneVio.Util;
using RenneVio.Patterns;

public class WorldMapScrollView : GridAdapter<GridParams, WorldMapViewsHolder>
{
    [SerializeField]
    RectTransform contentTrs = null;

    bool isInit = false;

    public WorldMapCellModel[] worldMapCellData { get; private set; }

    public void WorldMapScrollPreInit()
    {

    }

    public void WorldMapScrollInit()
    {
        isInit = true;
    }

    public void WorldMapScrollRelease()
    {
        isInit = false;
    }

    public void RefreshWorldMapScrollView()
    {
        // The cell count follows the stage count, and each model holds only its index.
        _CellsCount = Singleton<ProtectedPromplems>.Instance.stageData.Count;

        worldMapCellData = new WorldMapCellModel[_CellsCount];
        for (int i = 0; i < worldMapCellData.Length; ++i)
        {
            worldMapCellData[i] = CreateNewWorldMapCellModel(i);
        }

        // Scrolls back to the start on every refresh.
        contentTrs.anchoredPosition = new Vector2(0.0f, 0.0f);
        Refresh();
    }

    #region implemented abstract members of GridAdapter

    protected override void UpdateCellViewsHolder(WorldMapViewsHolder viewsHolder)
    {
        // Holders stay unfilled until WorldMapScrollInit runs; WorldMap.Init calls it before
        // refreshing.
        if (!isInit) return;

        viewsHolder.worldMapCell.InitWorldMapCell(viewsHolder.ItemIndex, OnPressedWorldMapButton);
    }

    void OnPressedWorldMapButton(int cellIdx)
    {
        // The cell passes its 1-based stage number, and the popup takes the 0-based country index.
        WorldMapPopup.CountryCnt = cellIdx - 1;

        Singleton<PopupManager>.Instance.ShowPopup(PopupType.WORLD_MAP);
    }

    private WorldMapCellModel CreateNewWorldMapCellModel(int itemIdx)
    {
        return new WorldMapCellModel { stageIdx = itemIdx };
    }

    #endregion
}
