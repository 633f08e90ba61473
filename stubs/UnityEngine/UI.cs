// Plain stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events) on this machine, which cannot run Unity: UI components keep their values, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    // Unity's Sprite has no public constructor: scripts get one from Resources.Load<Sprite>.
    public class Sprite : Object
    {
        internal Sprite() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Inspector-style calls: a target object and a method name (the target is remapped when cloned).
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.Remove(call);

        internal void AddPersistent(Object target, string methodName) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

        public void Invoke()
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray())
                if (p.target != null)
                    p.target.GetType().GetMethod(p.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(p.target, null);
            foreach (UnityAction call in m_calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour
    {
        [field: SerializeField] public UnityEvent onClick { get; private set; } = new UnityEvent();
    }

    public class GraphicRaycaster : MonoBehaviour { }
}
