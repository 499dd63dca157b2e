// Stand-in for UnityEngine.GameObject (engine not available here): components, active state and the
// Awake/OnEnable that activation runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, live, dontDestroy;
        internal readonly RectTransform _transform;

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            _transform = new RectTransform();
            _transform.gameObject = this;
            if (register) EngineHost.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy { get { return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            EngineHost.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // Only the first type a RequireComponent names is added here; Unity also adds its
            // second and third.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) _transform.isRect = true;
                return transform;
            }
            if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine.UI")) _transform.isRect = true;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (live && activeInHierarchy) EngineHost.Enable(c);
            return c;
        }

        // The transform counts as a RectTransform only once a UI component or RectTransform was asked for.
        IEnumerable<Component> Find(Type type)
        {
            if (type.IsInstanceOfType(_transform) && (_transform.isRect || type.IsAssignableFrom(typeof(Transform)))) yield return _transform;
            foreach (Component c in components) if (type.IsInstanceOfType(c)) yield return c;
        }

        internal Component GetComponent(Type type) { return Find(type).FirstOrDefault(); }
        public T GetComponent<T>() { return Find(typeof(T)).Cast<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return Find(typeof(T)).Cast<T>().ToArray(); }
    }
}
