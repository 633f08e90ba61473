// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: the frame loop and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    // What the host (example, tests) uses to drive the engine; game code never calls it.
    public static class EngineHost
    {
        public static float frameStep = 1f / 30f;
        public static bool quitRequested;

        static string s_prefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        public static string prefsPath { get => s_prefsPath; set { s_prefsPath = value; PlayerPrefs.Reload(); } }

        public static void Reset()
        {
            Engine.Wipe();
            Resources.Clear();
            Input.Clear();
            Time.s_time = Time.s_unscaledTime = 0;
            Time.s_deltaTime = Time.s_unscaledDeltaTime = frameStep;
            Time.s_frameCount = 0;
            Time.timeScale = 1f;
            Application.targetFrameRate = -1;
            quitRequested = false;
        }

        public static void LoadScene(Action build)
        {
            Engine.suspend++;
            try
            {
                build();
            }
            finally
            {
                Engine.suspend--;
            }
            Engine.FlushPending();
        }

        public static GameObject MakePrefab(GameObject root)
        {
            Engine.MakeAsset(root);
            return root;
        }

        public static void RegisterResource(string path, Object obj) => Resources.Register(path, obj);

        public static void Frame() => Engine.RunFrame();

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Engine.RunFrame();
        }

        public static void Seconds(float s) => Frames((int)Math.Ceiling(s / frameStep - 1e-4));

        public static void PressKey(KeyCode k) => Input.Press(k);

        public static void SetPlatform(RuntimePlatform p, bool isEditor)
        {
            Application.platform = p;
            Application.isEditor = isEditor;
        }

        public static void SendApplicationFocus(bool focus)
        {
            foreach (MonoBehaviour mb in Engine.LiveBehaviours<MonoBehaviour>())
                if (mb.isActiveAndEnabled && mb.m_awake)
                    Engine.Send(mb, "OnApplicationFocus", focus);
        }

        public static void AddStateMachineBehaviour(Animator a, StateMachineBehaviour b) => a.m_Behaviours.Add(b);

        // Like an inspector-wired listener: kept as target + method name, so a clone calls its own copy of the target.
        public static void AddPersistentListener(UnityEngine.Events.UnityEvent ev, UnityEngine.Events.UnityAction call) =>
            ev.AddPersistent((Object)call.Target, call.Method.Name);
    }

    // The runtime: scene registry, messages, activation, destroy, and the frame loop.
    static class Engine
    {
        internal static List<GameObject> s_objects = new List<GameObject>();
        static readonly List<GameObject> s_pending = new List<GameObject>();
        static readonly List<(GameObject obj, double due)> s_destroyQueue = new List<(GameObject, double)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int suspend;
        internal static bool inEndOfFrame;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
            if (suspend > 0) AddPending(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (go.IsAlive && go.m_inScene) yield return go;
        }

        // Components of type T on scene objects (active or not), in creation order.
        internal static IEnumerable<T> LiveBehaviours<T>()
        {
            foreach (GameObject go in SceneObjects())
                for (int i = 0; i < go.m_components.Count; i++)
                    if (go.m_components[i] is T t && go.m_components[i].IsAlive) yield return t;
        }

        // Components of the type on active scene objects.
        internal static IEnumerable<Component> FindAll(Type type)
        {
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components.ToArray())
                        if (type.IsInstanceOfType(c) && c.IsAlive) yield return c;
        }

        internal static void MakeAsset(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                GameObject go = t.gameObject;
                go.m_inScene = false;
                foreach (Component c in go.m_components)
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            s_objects.RemoveAll(g => !g.m_inScene);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (s_methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return s_methods[(type, name, argc)] = m;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, args);
                if (r is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // ---- activation ----

        static void AddPending(GameObject go)
        {
            if (go.m_pending) return;
            go.m_pending = true;
            s_pending.Add(go);
        }

        internal static void FlushPending()
        {
            if (suspend > 0) return;
            GameObject[] list = s_pending.ToArray();
            s_pending.Clear();
            foreach (GameObject go in list) go.m_pending = false;
            foreach (GameObject go in list)
                if (go.IsAlive && go.m_inScene && go.activeInHierarchy) Activate(go);
        }

        // Awake for the components not awake yet, then OnEnable for the enabled ones.
        static void Activate(GameObject go)
        {
            // Every behaviour of the object gets Awake before any of them gets OnEnable here,
            // unlike Unity, which sends each script its OnEnable right after its own Awake and
            // before the next script's Awake.
            Component[] comps = go.m_components.ToArray();
            foreach (Component c in comps)
            {
                if (!(c is MonoBehaviour mb) || mb.m_awake || !mb.IsAlive) continue;
                if (!go.activeInHierarchy) return;
                mb.m_awake = true;
                Send(mb, "Awake");
            }
            foreach (Component c in comps)
            {
                if (!(c is MonoBehaviour mb) || !mb.enabled || mb.m_enableSent || !mb.IsAlive || !mb.m_awake) continue;
                if (!go.activeInHierarchy) return;
                mb.m_enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                mb.StopAllCoroutines();
                if (!mb.m_enableSent) continue;
                mb.m_enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void ComponentAdded(GameObject go)
        {
            if (!go.m_inScene) return;
            if (suspend > 0) AddPending(go);
            else if (go.activeInHierarchy) Activate(go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (!go.m_inScene || !mb.IsAlive || !go.activeInHierarchy) return;
            if (mb.enabled && !mb.m_enableSent)
            {
                if (suspend > 0 || !mb.m_awake) { AddPending(go); FlushPending(); return; }
                mb.m_enableSent = true;
                Send(mb, "OnEnable");
            }
            else if (!mb.enabled && mb.m_enableSent)
            {
                mb.m_enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        // Runs a change (SetActive, SetParent) and sends the activation messages it causes.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            Transform[] nodes = root.GetComponentsInChildren<Transform>(true);
            var before = new bool[nodes.Length];
            for (int i = 0; i < nodes.Length; i++) before[i] = nodes[i].gameObject.activeInHierarchy;
            change();
            for (int i = 0; i < nodes.Length; i++)
            {
                GameObject go = nodes[i].gameObject;
                if (!go.IsAlive || !go.m_inScene) continue;
                bool now = go.activeInHierarchy;
                if (now == before[i]) continue;
                if (!now) Deactivate(go);
                else if (suspend > 0) AddPending(go);
                else Activate(go);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(GameObject obj, float t) => s_destroyQueue.Add((obj, Time.s_time + t));

        internal static void DestroyNow(GameObject root)
        {
            if (root.m_destroyed || root.m_dying) return;
            Transform[] nodes = root.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in nodes) t.gameObject.m_dying = true;
            foreach (Transform t in nodes)
                foreach (Component c in t.gameObject.m_components.ToArray())
                    if (c is MonoBehaviour mb) Retire(mb);
            foreach (Transform t in nodes)
            {
                t.gameObject.m_destroyed = true;
                foreach (Component c in t.gameObject.m_components) c.m_destroyed = true;
            }
            root.transform.AttachTo(null);
        }

        // OnDisable and OnDestroy before an object goes away.
        static void Retire(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (mb.m_enableSent)
            {
                mb.m_enableSent = false;
                Send(mb, "OnDisable");
            }
            if (mb.m_awake && mb.gameObject.m_inScene)
            {
                mb.m_awake = false;
                Send(mb, "OnDestroy");
            }
        }

        // Again while OnDestroy schedules more that is due.
        static void RunDestroyQueue()
        {
            Predicate<(GameObject obj, double due)> isDue = e => e.due <= Time.s_time + 1e-6;
            for (List<(GameObject obj, double due)> due; (due = s_destroyQueue.FindAll(isDue)).Count > 0;)
            {
                s_destroyQueue.RemoveAll(isDue);
                due.ForEach(e => DestroyNow(e.obj));
            }
        }

        internal static void Wipe()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                    if (c is MonoBehaviour mb) mb.m_coroutines.Clear();
                }
            }
            s_objects = new List<GameObject>();
            s_pending.Clear();
            s_destroyQueue.Clear();
            coroutines = new List<Coroutine>();
            suspend = 0;
            Physics.Clear();
        }

        // ---- the frame ----

        internal static void RunFrame()
        {
            Time.s_frameCount++;
            Time.s_unscaledDeltaTime = EngineHost.frameStep;
            // Each frame advances time by exactly frameStep (scaled by timeScale for deltaTime),
            // however long it really took and whatever Application.targetFrameRate says, unlike
            // Unity, which measures the real length of each frame.
            Time.s_deltaTime = EngineHost.frameStep * Time.timeScale;
            Input.Latch();

            foreach (MonoBehaviour mb in LiveBehaviours<MonoBehaviour>())
                if (!mb.m_started && mb.m_awake && mb.isActiveAndEnabled)
                {
                    mb.m_started = true;
                    Send(mb, "Start");
                }

            // Triggers are stepped once per frame, before Update, and this loop broadcasts no
            // FixedUpdate, unlike Unity, which runs FixedUpdate and its physics step zero or more
            // times a frame at Time.fixedDeltaTime.
            Physics.StepTriggers();

            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray()) c.ResumeInFrame();
            Broadcast("LateUpdate");

            MeshRenderer.UpdateVisibility();
            // Animator state changes, and so OnStateEnter, are handled after LateUpdate here,
            // unlike Unity, which updates Animators in Normal mode between Update and LateUpdate.
            Animator.StepAll();

            inEndOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray()) c.ResumeAtEndOfFrame();
            inEndOfFrame = false;
            coroutines.RemoveAll(c => c.m_done);

            RunDestroyQueue();
            s_objects.RemoveAll(g => g.m_destroyed || !g.m_inScene);

            Time.s_time += Time.s_deltaTime;
            Time.s_unscaledTime += Time.s_unscaledDeltaTime;
            Input.EndFrame();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours<MonoBehaviour>())
                if (mb.m_started && mb.isActiveAndEnabled) Send(mb, message);
        }
    }
}
