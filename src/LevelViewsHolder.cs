/*
 * Holds the LevelCell found on the parent of the collected views, so the adapter can initialize
 * it.
 */
using UnityEngine;
using frame8.ScrollRectItemsAdapter.Util.GridView;

public class LevelViewsHolder : CellViewsHolder
{
    public LevelCell levelCell;

    public override void CollectViews() {
        base.CollectViews();
        levelCell = views.parent.GetComponent<LevelCell>();
    }
}
