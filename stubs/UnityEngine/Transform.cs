// Stand-in for UnityEngine.Transform and RectTransform (engine not available here): the hierarchy,
// child order and positions. World values are the parent's plus its scale times the local ones;
// rotation is kept as Euler angles only and does not turn positions.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void SetAsLastSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Add(this); } }
        public void SetAsFirstSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Insert(0, this); } }

        internal void Detach() { if (_parent != null) _parent.children.Remove(this); _parent = null; }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, _parent)) return;
            Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localScale = Div(scale, ParentScale);
                eulerAngles = euler;
            }
            EngineHost.ActiveChanged(gameObject, wasActive);
        }

        Vector3 ParentScale { get { return _parent == null ? Vector3.one : _parent.lossyScale; } }
        public Vector3 lossyScale { get { return Mul(ParentScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Mul(ParentScale, localPosition); }
            set { localPosition = _parent == null ? value : Div(value - _parent.position, ParentScale); }
        }

        public Vector3 eulerAngles
        {
            // The getter sums Euler angles without wrapping, so values can pass 360 or go below 0,
            // where Unity's eulerAngles always lie between 0 and 360.
            get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
    }

    // Every GameObject's transform is one of these; GetComponent<RectTransform>() finds it only once
    // isRect is set (new GameObject(name, typeof(RectTransform)), AddComponent, or a UI component).
    public class RectTransform : Transform
    {
        internal bool isRect;

        public Vector2 anchoredPosition
        {
            // Gives localPosition's x and y whatever the anchors and pivot, unlike Unity, where
            // anchoredPosition is measured from the anchors' reference point.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        internal void CopyTo(RectTransform t)
        {
            t.localPosition = localPosition; t.localScale = localScale; t.localEulerAngles = localEulerAngles;
            t.isRect = isRect; t.sizeDelta = sizeDelta; t.pivot = pivot; t.anchorMin = anchorMin; t.anchorMax = anchorMax;
        }
    }
}
