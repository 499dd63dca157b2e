/*
 * Binds each grid cell holder to the WorldMapCell on the parent of its views object, so the
 * adapter can fill that cell.
 */
using UnityEngine;
using UnityEngine.UI;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using I2.Loc;

public class WorldMapViewsHolder : CellViewsHolder
{
    public WorldMapCell worldMapCell;

    public override void CollectViews()
    {
        base.CollectViews();
        worldMapCell = views.parent.GetComponent<WorldMapCell>();
    }
}
