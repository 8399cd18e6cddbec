// Part of the plain stand-in for the Unity engine: Host (the frame loop that the start program and
// tests drive), the lifecycle calls, the registry of live objects, and scene loading
// (Application.LoadLevel*, UnityEngine.SceneManagement.SceneManager).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        // As in Unity's player, an exception nothing catches on another thread (a socket callback on
        // a pool thread) is logged, and the program goes on.
        static Host() { System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e => { Debug.LogException(e); return true; }); }

        public static bool QuitRequested { get; set; }
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        static string s_ResourcesPath, s_PersistentDataPath;
        public static string ResourcesPath
        {
            get { return s_ResourcesPath ??= Env("UNITY_RESOURCES_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_ResourcesPath = value; Resources.ClearCache(); }
        }
        public static string PersistentDataPath
        {
            get
            {
                string path = s_PersistentDataPath ??= Env("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
            set { s_PersistentDataPath = value; }
        }
        internal static string Env(string name)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? null : v;
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<(string name, bool additive, AsyncOperation op)> s_PendingLoads = new List<(string, bool, AsyncOperation)>();
        static readonly Dictionary<string, JsonElement> s_SceneDescriptions = new Dictionary<string, JsonElement>();
        internal static string s_ActiveScene = "";
        internal static int s_Frame;
        static int s_MainThread;
        internal static bool OnMainThread { get { return s_MainThread == 0 || s_MainThread == Environment.CurrentManagedThreadId; } }
        internal static double s_Time;
        static bool s_QuitCalled;

        // The first scene: loaded at once.
        public static void LoadScene(string name) { s_MainThread = Environment.CurrentManagedThreadId; LoadNow(name, false); }

        public static void Step(float deltaTime = 1f / 30)
        {
            s_MainThread = Environment.CurrentManagedThreadId;
            s_Frame++;
            Input.s_Up = Input.s_Down;
            Input.s_Down = Input.s_Pressed;
            Input.s_Pressed = KeyCode.None;
            Input.s_Pointed = Input.s_PointedPressed;
            Input.s_PointedPressed = null;
            Time.s_UnscaledDeltaTime = deltaTime;
            Time.s_DeltaTime = deltaTime * Time.timeScale;
            s_Time += Time.s_DeltaTime;
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);

            WWW.Publish();
            AsyncOperation.CompleteDue();
            var loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            foreach (var (name, additive, op) in loads)
            {
                LoadNow(name, additive);
                if (op != null) { op.m_Done = true; Coroutines.ResumeWaitingOn(op); }
            }

            RunStarts();
            // FixedUpdate runs exactly once per Step, whatever the deltaTime, unlike Unity, which
            // runs it zero or more times a frame to keep to its fixed timestep.
            Each(l => l.FixedUpdate);
            Falls.Run();
            Each(l => l.Update);
            AnimationEvents.Run();
            Invokes.Run();
            Coroutines.Run(false);
            Each(l => l.LateUpdate);
            foreach (MonoBehaviour mb in s_Behaviours)
                if (mb is UI.VerticalLayoutGroup group && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) group.Layout();
            // Unity's player calls OnGUI after LateUpdate; a click pressed for this frame answers in it.
            GUI.s_Clicked = GUI.s_Pressed;
            GUI.s_Pressed = null;
            // OnGUI runs once per Step here, unlike Unity, which calls it once for each GUI event
            // (layout, repaint, input) and so often several times a frame.
            Each(l => l.OnGUI);
            Coroutines.Run(true);
            FlushDestroys();
            if (QuitRequested && !s_QuitCalled) CallQuit();
        }

        // A key press of the input device: the key is down in the next frame.
        public static void PressKey(KeyCode key) { Input.s_Pressed = key; }
        public static void Click(Collider target = null, Vector3 position = default) { Input.s_Pressed = KeyCode.Mouse0; Input.s_PointedPressed = target; Input.s_Position = position; }

        // Frames run by a test: each lasts at least 2 ms of the wall clock, so replies that come over
        // the network in real time can arrive within a wait counted in game seconds.
        public static void RunFor(float seconds, float deltaTime = 1f / 30)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) { Step(deltaTime); Thread.Sleep(2); }
        }

        public static bool RunUntil(Func<bool> condition, float timeoutSeconds, float deltaTime = 1f / 30)
        {
            for (double t = 0; ; t += deltaTime)
            {
                if (condition()) return true;
                if (t >= timeoutSeconds) return false;
                Step(deltaTime);
                Thread.Sleep(2);
            }
        }

        // A click of the immediate-mode control (GUI, GUILayout) with this text: it answers in the next frame's OnGUI.
        public static void ClickGUI(string text) { GUI.s_Pressed = text; }

        public static void LoadSceneDescriptions(string jsonFilePath)
        {
            JsonElement root = Serialization.Parse(File.ReadAllText(jsonFilePath));
            foreach (JsonProperty p in root.EnumerateObject()) s_SceneDescriptions[p.Name] = p.Value;
        }

        public static void Reset()
        {
            if (!s_QuitCalled) CallQuit();
            // An OnDestroy may make an object again (a singleton's Instance): it goes too, as a new run has none.
            for (bool any = true; any;)
            {
                any = false;
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null) { DestroyNow(go); any = true; }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            s_PendingLoads.Clear();
            s_SceneDescriptions.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            GUI.s_Pressed = GUI.s_Clicked = null;
            AnimationEvents.Clear();
            WWW.s_Pending.Clear();
            AsyncOperation.s_Pending.Clear();
            Resources.ClearCache();
            Application.ClearLogHandlers();
            s_ActiveScene = "";
            s_MainThread = 0;
            s_Frame = 0;
            s_Time = 0;
            Time.timeScale = 1f;
            Time.s_DeltaTime = Time.s_UnscaledDeltaTime = 0f;
            QuitRequested = false;
            s_QuitCalled = false;
            Input.s_Pressed = Input.s_Down = Input.s_Up = KeyCode.None;
            Input.s_PointedPressed = Input.s_Pointed = null;
            Input.s_Position = Vector3.zero;
        }

        // ---- lifecycle ----

        internal static object Call(MonoBehaviour mb, MethodInfo method, object[] args = null)
        {
            if (method == null) return null;
            try { return method.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.m_Awoken) return;
            mb.m_Awoken = true;
            Call(mb, Life.Of(mb).Awake);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (mb.m_EnableCalled || !mb.m_Enabled || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            mb.m_EnableCalled = true;
            Call(mb, Life.Of(mb).OnEnable);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Call(mb, Life.Of(mb).OnDisable);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if ((object)mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Enable(mb); else Disable(mb);
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before == after) return;
            if (after) ActivateTree(go); else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.m_Destroyed) { Awake(mb); Enable(mb); }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.activeInHierarchy) ActivateTree(child.m_GameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) Disable(mb);
            Coroutines.StopOwnedBy(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) DeactivateTree(child.m_GameObject);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_Destroyed) { Debug.LogError("AddComponent on the destroyed object '" + go.m_Name + "'"); return null; }
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            // Only m_Type0 of each RequireComponent is read here, unlike Unity, which adds each of
            // the up to three types the attribute can name.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { rc.m_Type0 })
                    if (r != null && typeof(Component).IsAssignableFrom(r) && !r.IsAbstract && go.GetComponent(r) == null)
                        AddComponent(go, r);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb && !go.m_Template)
            {
                s_Behaviours.Add(mb);
                if (go.activeInHierarchy) { Awake(mb); Enable(mb); }
            }
            return c;
        }

        // A tree built as a template (scene description, instantiated copy) joins the live objects.
        internal static void GoLive(GameObject root)
        {
            var nodes = new List<GameObject>();
            Gather(root, nodes);
            foreach (GameObject n in nodes)
            {
                n.m_Template = false;
                s_Objects.Add(n);
                foreach (Component c in n.m_Components)
                    if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            }
            if (root.activeInHierarchy) ActivateTree(root);
        }

        static void Gather(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) Gather(child.m_GameObject, into);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_Awoken || mb.m_Destroyed || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
                    mb.m_Started = true;
                    any = true;
                    if (Call(mb, Life.Of(mb).Start) is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                }
                if (!any) return;
            }
        }

        static void Each(Func<Life, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                MethodInfo m = pick(Life.Of(mb));
                if (m != null && mb.m_Started && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy) Call(mb, m);
            }
        }

        static void CallQuit()
        {
            s_QuitCalled = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed) Call(mb, Life.Of(mb).OnApplicationQuit);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject owner = obj as GameObject ?? (obj as Component)?.m_GameObject;
            if ((object)owner != null && owner.m_Template)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            s_PendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var nodes = new List<GameObject>();
                Gather(go, nodes);
                foreach (GameObject n in nodes)
                    foreach (Component c in n.m_Components.ToArray())
                        if (c is MonoBehaviour mb) Disable(mb);
                foreach (GameObject n in nodes)
                    foreach (Component c in n.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, Life.Of(mb).OnDestroy);
                foreach (GameObject n in nodes)
                {
                    n.m_Destroyed = true;
                    foreach (Component c in n.m_Components) c.m_Destroyed = true;
                    Coroutines.StopOwnedBy(n);
                    Invokes.CancelOwnedBy(n);
                }
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            }
            else if (obj is Transform)
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.m_Awoken) Call(mb, Life.Of(mb).OnDestroy);
                    Coroutines.Stop(mb, co => true);
                    Invokes.Cancel(mb, null);
                }
                comp.m_Destroyed = true;
                comp.m_GameObject?.m_Components.Remove(comp);
            }
            else obj.m_Destroyed = true;
        }

        // ---- hierarchy and look-ups ----

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (t.m_Parent == parent) return;
            for (Transform p = parent; p != null; p = p.m_Parent)
                if (p == t) { Debug.LogError("Cannot make a transform a child of itself"); return; }
            GameObject go = t.m_GameObject;
            bool before = go.activeInHierarchy;
            GameObject oldRoot = Root(go);
            Vector3 worldPos = t.position;
            Quaternion worldRot = t.rotation;
            t.m_Parent?.m_Children.Remove(t);
            t.m_Parent = parent;
            parent?.m_Children.Add(t);
            if (parent == null) { go.m_Scene = oldRoot.m_Scene; go.m_DontDestroy = oldRoot.m_DontDestroy; }
            if (worldPositionStays) { t.position = worldPos; t.rotation = worldRot; }
            ActiveChanged(go, before);
        }

        static GameObject Root(GameObject go)
        {
            Transform t = go.m_Transform;
            while (t.m_Parent != null) t = t.m_Parent;
            return t.m_GameObject;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (Object.IsNull(go)) return;
            GameObject root = Root(go);
            root.m_DontDestroy = true;
            root.m_Scene = "DontDestroyOnLoad";
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        internal static GameObject Find(string name)
        {
            bool anchored = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.m_GameObject.m_Name == parts[i]; i--) t = t.m_Parent;
                if (i < 0 && (!anchored || t == null)) return go;
            }
            return null;
        }

        // A type by its name in the loaded assemblies (the game's first; the stand-in's own when asked).
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static bool s_LoadedBaseDirectory;
        internal static Type FindType(string name, Type baseType, bool includeEngine)
        {
            string key = name + "|" + baseType.FullName + "|" + includeEngine;
            if (s_Types.TryGetValue(key, out Type found)) return found;
            found = Search(name, baseType, includeEngine);
            if (found == null && !s_LoadedBaseDirectory)
            {
                s_LoadedBaseDirectory = true;
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    try { Assembly.LoadFrom(dll); } catch (Exception) { }
                found = Search(name, baseType, includeEngine);
            }
            if (found != null || s_LoadedBaseDirectory) s_Types[key] = found;
            return found;
        }

        static Type Search(string name, Type baseType, bool includeEngine)
        {
            Type found = null;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                bool engine = asm == typeof(Host).Assembly;
                if (asm.IsDynamic || (engine && !includeEngine)) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || (t.Name != name && t.FullName != name) || !baseType.IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters) continue;
                    if (!engine) return t;
                    found = t;
                }
            }
            return found;
        }

        // ---- scenes ----

        internal static void RequestLoad(string name, bool additive, AsyncOperation op) { s_PendingLoads.Add((name, additive, op)); }

        static void LoadNow(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
                s_ActiveScene = name;
            }
            GameObject root;
            if (s_SceneDescriptions.TryGetValue(name, out JsonElement tree))
            {
                // A scene described by another scene's name is built as that one (the same objects, other art).
                if (tree.ValueKind == JsonValueKind.String) tree = s_SceneDescriptions[tree.GetString()];
                root = Serialization.BuildTree(tree, name);
            }
            else
            {
                // A scene with no description becomes one root object named after the scene, given
                // the game's MonoBehaviour of that same name when one exists. Unity instead builds
                // the scene's saved objects.
                root = new GameObject(name, true);
                Type type = FindType(name, typeof(MonoBehaviour), false);
                if (type != null) AddComponent(root, type);
            }
            root.m_Scene = name;
            GoLive(root);
        }

        internal static bool UnloadScene(string name)
        {
            bool any = false;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy && go.m_Scene == name) { DestroyNow(go); any = true; }
            return any;
        }
    }

    // The lifecycle methods a MonoBehaviour subclass declares (any access, inherited), by name.
    internal sealed class Life
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnGUI;
        static readonly Dictionary<Type, Life> s_Cache = new Dictionary<Type, Life>();

        public static Life Of(MonoBehaviour mb)
        {
            Type t = mb.GetType();
            if (s_Cache.TryGetValue(t, out Life life)) return life;
            life = new Life
            {
                Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
                Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0), FixedUpdate = Find(t, "FixedUpdate", 0),
                OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0), OnApplicationQuit = Find(t, "OnApplicationQuit", 0),
                OnGUI = Find(t, "OnGUI", 0),
            };
            s_Cache[t] = life;
            return life;
        }

        public static MethodInfo Find(Type type, string name, int parameterCount)
        {
            for (Type k = type; k != null && k.Assembly != typeof(Life).Assembly; k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount) return m;
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName, false, null); }
        public static bool UnloadScene(string sceneName) { return Host.UnloadScene(sceneName); }
    }
}
