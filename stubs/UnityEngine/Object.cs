// Stand-in for UnityEngine.Object, the engine's object model (engine not available here): names,
// Unity's "== null" for destroyed objects, Instantiate (a deep clone of the object tree), Destroy,
// DontDestroyOnLoad and FindObjectOfType over the live scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.name : _name; }
            set { Component c = this as Component; if (c != null) c.gameObject.name = value; else _name = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        /// <summary>
        /// Equals is plain reference equality here, so a destroyed object never equals null;
        /// Unity's Equals keeps the same null rule as ==.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, true); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            GameObject go = original is GameObject ? (GameObject)(Object)original : original is Component ? ((Component)(Object)original).gameObject : null;
            if (go == null)
            {
                // An object outside any GameObject is a memberwise copy here, so its arrays and
                // lists are shared with the original; Unity copies the serialized data into new
                // ones.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(go, map);
            clone.name = go.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            clone.transform.SetParent(parent, false);
            if (instantiateInWorldSpace) clone.transform.position = go.transform.position;
            if (parent == null || parent.gameObject.live) EngineHost.Register(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject go, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(go.name, false);
            clone.activeSelfField = go.activeSelf;
            go._transform.CopyTo(clone._transform);
            map[go] = clone;
            map[go.transform] = clone.transform;
            foreach (Component c in go.components)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = clone;
                clone.components.Add(cc);
                map[c] = cc;
            }
            for (int i = 0; i < go.transform.childCount; i++)
                CloneTree(go.transform.GetChild(i).gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        // Fields below the engine's base classes. Values are copied shallowly, but references into the
        // cloned tree point at the clones, arrays and lists are copied, and any other object the clone's
        // own constructor already made (events, caches) is kept, as Unity re-creates what it doesn't serialize.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    // Private fields without [SerializeField] are copied too, where Unity's clone
                    // leaves them at what the new instance's initializers give.
                    if (v is Object || v is IList || v == null || v is string || f.FieldType.IsValueType || f.GetValue(to) == null)
                        f.SetValue(to, Remap(v, map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object c) ? c : o;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }

        public static void Destroy(Object obj) { EngineHost.DestroyLater(obj); }
        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object is flagged, child or root; Unity applies DontDestroyOnLoad only to root
            // GameObjects.
            if (go != null) go.dontDestroy = true;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            return FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineHost.LiveObjects)
                if (includeInactive || go.activeInHierarchy)
                {
                    if (go is T) found.Add((T)(Object)go);
                    found.AddRange(go.GetComponents<T>());
                }
            return found.ToArray();
        }
    }
}
