// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_inScene = true;
        internal bool m_pending, m_dying;

        public int layer;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            m_components.Add(transform);
            Engine.Register(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform))
                    AddComponent(t);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_parent)
                    if (!t.gameObject.activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            Engine.ChangeHierarchy(this, () => activeSelf = value);
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public Component GetComponent(Type type) => m_components.Find(c => type.IsInstanceOfType(c) && c.IsAlive);
        public T[] GetComponents<T>() => m_components.Where(c => c.IsAlive).OfType<T>().ToArray();

        // Depth-first, the object itself first.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            GameObject go = t.gameObject;
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (c is T x && c.IsAlive) list.Add(x);
            foreach (Transform child in t.m_children.ToArray())
                Collect(child, includeInactive, list);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentRaw(componentType);
            Engine.ComponentAdded(this);
            return c;
        }

        internal Component AddComponentRaw(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            if (c is MonoBehaviour) Cloner.FillDefaults(c, 0);
            m_components.Add(c);
            return c;
        }

        // By name, or by path "a/b" (a leading '/' anchors the path at a root); active scene objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            bool anchored = name.StartsWith("/");
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_parent;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < 0 && (!anchored || t.m_parent == null)) return go;
            }
            return null;
        }
    }
}
