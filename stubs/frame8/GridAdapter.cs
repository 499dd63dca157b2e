// Stands in for the frame8 Optimized ScrollView Adapter's grid (GridAdapter, GridParams,
// CellViewsHolder, LazyList): a small working replacement with no virtualisation. Refresh makes one
// cell per item from the params' cell prefab under the content, binds it through
// UpdateCellViewsHolder, hides spare cells and sizes the content by rows.
using System.Collections.Generic;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Util
{
    public class LazyList<T>
    {
    }
}

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
    [System.Serializable]
    public class GridParams
    {
        public RectTransform content;
        public RectTransform cellPrefab;
        public int cellsPerRow = 1;
        public Vector2 cellSize;
    }

    public class CellViewsHolder
    {
        public RectTransform root;
        public RectTransform views;

        public int ItemIndex { get; internal set; }

        /// <summary>
        /// The views are the root's first child.
        /// </summary>
        public virtual void CollectViews()
        {
            views = root.GetChild(0) as RectTransform;
        }
    }

    public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour
        where TParams : GridParams, new()
        where TCellVH : CellViewsHolder, new()
    {
        [SerializeField]
        protected TParams _Params = new TParams();

        protected int _CellsCount;

        readonly List<TCellVH> cells = new List<TCellVH>();

        public int CellsCount { get { return _CellsCount; } }

        public void Refresh()
        {
            for (int i = cells.Count; i < _CellsCount; i++)
            {
                GameObject _clone = Instantiate(_Params.cellPrefab.gameObject);
                _clone.transform.SetParent(_Params.content, false);
                var _holder = new TCellVH { root = _clone.transform as RectTransform };
                _holder.CollectViews();
                cells.Add(_holder);
            }

            int _perRow = System.Math.Max(1, _Params.cellsPerRow);
            for (int i = 0; i < cells.Count; i++)
            {
                TCellVH _holder = cells[i];
                _holder.root.gameObject.SetActive(i < _CellsCount);
                if (i >= _CellsCount)
                    continue;
                _holder.ItemIndex = i;
                _holder.root.anchoredPosition = new Vector2((i % _perRow) * _Params.cellSize.x, -(i / _perRow) * _Params.cellSize.y);
                UpdateCellViewsHolder(_holder);
            }

            int _rows = (_CellsCount + _perRow - 1) / _perRow;
            _Params.content.sizeDelta = new Vector2(_Params.content.sizeDelta.x, _rows * _Params.cellSize.y);
        }

        protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);
    }
}
