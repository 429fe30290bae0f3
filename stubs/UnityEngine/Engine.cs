// Stand-in for the Unity engine's running part: the player loop (Awake/OnEnable/Start/FixedUpdate/
// Update/coroutines/Invoke/LateUpdate/destruction), the 2D physics keeping bodies' circle colliders
// apart after each fixed step, scene loading through builders that the start registers, copies made
// by Instantiate, and blank placeholders for the serialized references that a scene or prefab would
// hold. Not Unity's code: deterministic, driven by a call, no wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The fixed length of a frame, in seconds: Time.deltaTime and Time.fixedDeltaTime.</summary>
        public const float FrameTime = 0.02f;

        internal static int s_Frame;
        internal static double s_Time;
        internal static bool s_MakingAsset;
        internal static string s_ActiveScene = "";

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeItem> s_Invokes = new List<InvokeItem>();
        static readonly List<Object> s_PendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> s_DelayedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static int s_DeferDepth;
        static bool s_FillPlaceholders;
        static List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_ToFill = new List<MonoBehaviour>();
        static readonly Dictionary<MonoBehaviour, int> s_FillDepth = new Dictionary<MonoBehaviour, int>();

        static string s_PendingScene;
        static AsyncOperation s_PendingOperation;
        static int s_PendingFrame;

        /// <summary>Raised once a frame after Update, before the coroutines, with the frame's delta time: tweens advance here.</summary>
        public static event Action<float> Updating;

        /// <summary>Set by Application.Quit: the start stops running frames.</summary>
        public static bool IsQuitting { get; internal set; }

        /// <summary>How many exceptions the game's scripts threw into the engine (each one is logged).</summary>
        public static int ExceptionCount { get; private set; }

        public static string ActiveScene => s_ActiveScene;

        /// <summary>Registers how a scene is built: the builder creates the scene's objects.</summary>
        public static void RegisterScene(string sceneName, Action build) => s_SceneBuilders[sceneName] = build;

        /// <summary>Loads the first scene now, then runs the [RuntimeInitializeOnLoadMethod] methods of the game.</summary>
        public static void Boot(string firstScene, Assembly game)
        {
            LoadSceneNow(firstScene);
            // Every method marked [RuntimeInitializeOnLoadMethod] runs here, after the first
            // scene's objects have woken, whatever load type the attribute names. Unity runs
            // methods marked for earlier load types, such as BeforeSceneLoad, before the first
            // scene loads.
            foreach (MethodInfo m in game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) Invoke(m, null, null);
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !IsQuitting; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds; false when maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            s_Frame++;
            // Game time advances by exactly 0.02 seconds a frame, whatever Time.timeScale holds.
            // Unity measures the real length of each frame and scales game time by timeScale.
            s_Time = s_Frame * (double)FrameTime;
            if (s_PendingScene != null && s_Frame >= s_PendingFrame)
            {
                string scene = s_PendingScene;
                AsyncOperation op = s_PendingOperation;
                s_PendingScene = null;
                s_PendingOperation = null;
                LoadSceneNow(scene);
                op?.Finish();
            }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_EnableCalled && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
            SendToRunning("FixedUpdate");
            // The 2D physics here only pushes the overlapping circle colliders of bodies apart. It
            // sends no trigger or collision messages such as OnCollisionEnter2D and separates no
            // other collider shapes, while Unity's 2D physics does both.
            SeparateBodies();
            SendToRunning("Update");
            Updating?.Invoke(FrameTime);
            RunCoroutines(false);
            RunInvokes();
            SendToRunning("LateUpdate");
            RunCoroutines(true);
            ProcessDestroys();
            // A coroutine waiting on a condition may be waiting on the outside world (an answer on
            // another thread): while one does, a frame takes its real time.
            if (s_Coroutines.Any(co => !co.m_Done && co.m_Stack.Count > 0 && co.m_Stack.Peek() is CustomYieldInstruction))
            {
                System.Threading.Thread.Sleep((int)(FrameTime * 1000));
            }
        }

        /// <summary>
        /// What the 2D physics does here: two bodies' circle colliders that overlap are pushed apart
        /// along the line between their centres, half the overlap each (along x when they coincide).
        /// </summary>
        static void SeparateBodies()
        {
            CircleCollider2D[] circles = s_Objects.Where(go => go.activeInHierarchy && go.GetComponent<Rigidbody2D>() != null)
                .Select(go => go.GetComponent<CircleCollider2D>()).Where(c => c != null && c.enabled).ToArray();
            for (int i = 0; i < circles.Length; i++)
            {
                for (int j = i + 1; j < circles.Length; j++)
                {
                    CircleCollider2D a = circles[i], b = circles[j];
                    Vector2 between = (Vector2)b.transform.position + b.offset - ((Vector2)a.transform.position + a.offset);
                    float overlap = Radius(a) + Radius(b) - between.magnitude;
                    if (overlap <= 0) continue;
                    Vector2 push = (between == Vector2.zero ? Vector2.right : between.normalized) * (overlap / 2);
                    Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
                    ra.MovePosition(ra.position - push);
                    rb.MovePosition(rb.position + push);
                }
            }

            float Radius(CircleCollider2D c) => c.radius * Mathf.Max(Mathf.Abs(c.transform.lossyScale.x), Mathf.Abs(c.transform.lossyScale.y));
        }

        /// <summary>Sends a message with arguments to every live behaviour (e.g. OnApplicationFocus).</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken) Send(mb, message, args);
            }
        }

        /// <summary>The live scene objects, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects => s_Objects;

        /// <summary>Forgets every object, scene, tween and timer: a test starts from nothing.</summary>
        public static void Reset()
        {
            s_DeferDepth = 0;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroys.Clear();
            s_DelayedDestroys.Clear();
            s_Deferred.Clear();
            s_ToFill.Clear();
            s_FillDepth.Clear();
            s_DeferDepth = 0;
            s_FillPlaceholders = false;
            s_MakingAsset = false;
            s_PendingScene = null;
            s_PendingOperation = null;
            s_ActiveScene = "";
            s_Frame = 0;
            s_Time = 0;
            IsQuitting = false;
            ExceptionCount = 0;
            Resources.s_Cache.Clear();
            ResetHandlers?.Invoke();
        }

        /// <summary>Other stand-ins (tweens) clear themselves here on Reset.</summary>
        public static event Action ResetHandlers;

        // ---- scenes ----

        internal static void RequestLoad(string sceneName, AsyncOperation op, int delayFrames)
        {
            s_PendingScene = sceneName;
            s_PendingOperation = op;
            s_PendingFrame = s_Frame + 1 + delayFrames;
        }

        /// <summary>Destroys what is not kept, then builds the named scene and wakes its objects.</summary>
        public static void LoadSceneNow(string sceneName)
        {
            if (!s_SceneBuilders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            }
            s_ActiveScene = sceneName;
            BeginDefer(true);
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
            Debug.Log("[Engine] scene loaded: " + sceneName);
        }

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            if (!go.m_IsAsset) s_Objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type, bool required)
        {
            if (required)
            {
                foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
                {
                    foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    {
                        if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && go.GetComponent(t) == null)
                        {
                            AddComponent(go, t, true);
                        }
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                if (s_FillPlaceholders && IsGameType(type)) s_ToFill.Add(mb);
                if (!go.m_IsAsset)
                {
                    s_Behaviours.Add(mb);
                    if (s_DeferDepth > 0) s_Deferred.Add(mb);
                    else Refresh(mb);
                }
            }
            return c;
        }

        static bool IsGameType(Type t) => t.Assembly != typeof(Engine).Assembly;

        internal static void BeginDefer(bool fillPlaceholders)
        {
            if (s_DeferDepth++ == 0) s_FillPlaceholders = fillPlaceholders;
        }

        internal static void EndDefer()
        {
            if (s_FillPlaceholders && s_DeferDepth == 1)
            {
                for (int i = 0; i < s_ToFill.Count; i++) FillPlaceholders(s_ToFill[i]);
                s_ToFill.Clear();
                s_FillDepth.Clear();
            }
            if (--s_DeferDepth > 0) return;
            s_FillPlaceholders = false;
            List<MonoBehaviour> woken = s_Deferred;
            s_Deferred = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in woken) Refresh(mb);
        }

        internal static void Refresh(GameObject go)
        {
            if (go.m_IsAsset || go.m_Destroyed || s_DeferDepth > 0) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) Refresh(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (go.m_IsAsset || mb.m_Destroyed || s_DeferDepth > 0) return;
            bool active = go.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
                active = go.activeInHierarchy && !mb.m_Destroyed;
            }
            if (active && mb.enabled && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Send(mb, "OnEnable");
            }
            else if ((!active || !mb.enabled) && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Send(mb, "OnDisable");
            }
            if (!active) StopCoroutines(mb);
        }

        internal static GameObject Find(string name)
        {
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && go.activeInHierarchy && (go.name == name || PathOf(go).EndsWith("/" + name))) return go;
            }
            return null;
        }

        static string PathOf(GameObject go)
        {
            string path = "/" + go.name;
            for (Transform p = go.transform.m_Parent; p != null; p = p.m_Parent) path = "/" + p.name + path;
            return path;
        }

        internal static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (go is T t) return t;
                foreach (Component c in go.m_Components)
                {
                    if (c is T tc && !c.m_Destroyed) return tc;
                }
            }
            return null;
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t > 0) s_DelayedDestroys.Add(new KeyValuePair<Object, double>(obj, s_Time + t));
            else if (!s_PendingDestroys.Contains(obj)) s_PendingDestroys.Add(obj);
        }

        static void ProcessDestroys()
        {
            for (int i = s_DelayedDestroys.Count - 1; i >= 0; i--)
            {
                if (s_DelayedDestroys[i].Value <= s_Time + 1e-9)
                {
                    s_PendingDestroys.Add(s_DelayedDestroys[i].Key);
                    s_DelayedDestroys.RemoveAt(i);
                }
            }
            while (s_PendingDestroys.Count > 0)
            {
                Object[] batch = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                CollectTree(go, all);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb) Disable(mb);
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components) Forget(c);
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
                go.transform.m_Parent?.m_Children.Remove(go.transform);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.m_Awoken) Send(mb, "OnDestroy");
                }
                Forget(comp);
                comp.gameObject.m_Components.Remove(comp);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_Children.ToArray()) CollectTree(child.gameObject, all);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Send(mb, "OnDisable");
            }
            StopCoroutines(mb);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Remove(mb);
                StopCoroutines(mb);
                s_Invokes.RemoveAll(i => i.m_Owner == mb);
            }
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            if (!s_Methods.TryGetValue(type, out var table)) s_Methods[type] = table = new Dictionary<string, MethodInfo>();
            if (table.TryGetValue(name, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.ContainsGenericParameters);
                if (found != null) break;
            }
            table[name] = found;
            return found;
        }

        static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_EnableCalled && mb.m_Started) Send(mb, message);
            }
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return;
            int n = m.GetParameters().Length;
            Invoke(m, mb, n == 0 ? null : args.Take(n).ToArray());
        }

        internal static void SendToObject(GameObject go, string message)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Send(mb, message);
            }
        }

        /// <summary>Calls a method of a behaviour by name, as the engine does for Invoke and for taps.</summary>
        public static object Call(MonoBehaviour mb, string method, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), method);
            if (m == null)
            {
                Debug.LogError(mb.GetType().Name + " has no method " + method);
                return null;
            }
            return Invoke(m, mb, m.GetParameters().Length == 0 ? null : args);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>An exception thrown by a script: logged, counted, and the loop goes on.</summary>
        public static void LogException(Exception e)
        {
            ExceptionCount++;
            Debug.LogException(e);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner };
            if (routine == null) { co.m_Done = true; return co; }
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.m_Done) return;
                if (co.m_Stack.Count == 0)
                {
                    co.m_Done = true;
                    s_Coroutines.Remove(co);
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    co.m_Done = true;
                    s_Coroutines.Remove(co);
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_YieldFrame = s_Frame;
                if (y is WaitForSeconds w) co.m_WaitUntil = s_Time + w.m_Seconds;
                // WaitForSecondsRealtime counts the same frame-counted game time as WaitForSeconds
                // here. In Unity it counts unscaled real time.
                if (y is WaitForSecondsRealtime wr) co.m_WaitUntil = s_Time + wr.waitTime;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || s_Frame <= co.m_YieldFrame) return false;
            switch (w)
            {
                case WaitForSeconds _:
                case WaitForSecondsRealtime _:
                    return s_Time >= co.m_WaitUntil - 1e-9;
                case CustomYieldInstruction c:
                    return !c.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other.m_Done;
                default:
                    return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    s_Coroutines.Remove(co);
                    continue;
                }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner == owner && co.m_Stack.Contains(routine)) StopCoroutine(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner)) StopCoroutine(co);
            }
        }

        class InvokeItem
        {
            public MonoBehaviour m_Owner;
            public string m_Method;
            public double m_Time;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) =>
            s_Invokes.Add(new InvokeItem { m_Owner = owner, m_Method = method, m_Time = s_Time + time });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            s_Invokes.RemoveAll(i => i.m_Owner == owner && (method == null || i.m_Method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            s_Invokes.Any(i => i.m_Owner == owner && i.m_Method == method);

        static void RunInvokes()
        {
            foreach (InvokeItem item in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(item) || item.m_Time > s_Time + 1e-9) continue;
                s_Invokes.Remove(item);
                if (item.m_Owner) Call(item.m_Owner, item.m_Method);
            }
        }

        // ---- copies ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is ScriptableObject so)
            {
                var copySo = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copySo, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copySo.name = so.name + "(Clone)";
                return copySo;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool makingAsset = s_MakingAsset;
            s_MakingAsset = false;
            BeginDefer(false);
            GameObject copy;
            try
            {
                copy = CloneTree(src, map);
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                }
                copy.name = src.name + "(Clone)";
                Transform ct = copy.transform, st = src.transform;
                if (parent != null)
                {
                    ct.SetParent(parent, false);
                    if (worldPositionStays)
                    {
                        ct.position = st.position;
                        ct.rotation = st.rotation;
                    }
                }
                else
                {
                    ct.localPosition = st.position;
                    ct.localRotation = st.rotation;
                }
            }
            finally
            {
                EndDefer();
                s_MakingAsset = makingAsset;
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var copy = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            copy.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = copy;
            Transform st = src.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            if (st is RectTransform sr && ct is RectTransform cr)
            {
                cr.sizeDelta = sr.sizeDelta;
                cr.anchorMin = sr.anchorMin;
                cr.anchorMax = sr.anchorMax;
                cr.pivot = sr.pivot;
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                map[c] = AddComponent(copy, c.GetType(), false);
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.m_Parent = ct;
                ct.m_Children.Add(cc.transform);
            }
            return copy;
        }

        static bool IsSerialized(FieldInfo f, bool engineField)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (engineField) return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
            return t.IsSerializable;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineField = !IsGameType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f, engineField)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                case Delegate _:
                    return v;
                case Events.UnityEventBase e:
                    return e.Copy(o => CopyValue(o, map));
                case Array arr:
                    var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                    return copy;
            }
            Type type = v.GetType();
            if (type.IsPrimitive || type.IsEnum) return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (!type.IsSerializable || !IsGameType(type) && !type.IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType) map[v] = clone;
            CopyFields(v, clone, map);
            return clone;
        }

        // ---- placeholders ----

        /// <summary>
        /// Gives the null serialized references of a behaviour made by a scene builder or Resources.Load
        /// a blank placeholder of their type, standing in for what the scene or prefab held: a child
        /// object carrying the component (its own references filled the same way, three deep at most),
        /// a blank asset, an empty array or list.
        /// </summary>
        static void FillPlaceholders(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            s_FillDepth.TryGetValue(mb, out int depth);
            for (Type t = mb.GetType(); t != null && IsGameType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f, false) || f.GetCustomAttribute<HideInInspector>() != null || f.GetValue(mb) != null) continue;
                    // Unity leaves an unassigned GameObject, Transform, component, Sprite,
                    // AudioClip or Material reference null. This stub instead fills it with a new
                    // child object or a blank asset. Code that checks such a reference for null
                    // after a scene build therefore takes a different branch here than in Unity.
                    object value = Placeholder(f.FieldType, f.Name, mb, depth);
                    if (value != null) f.SetValue(mb, value);
                }
            }
        }

        internal static object Placeholder(Type type, string name, MonoBehaviour owner, int depth)
        {
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(string)) return "";
            if (type == typeof(GameObject)) return Child(owner, name);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Child(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                // A scene holds one of each of the game's scripts: a reference to a script the scene
                // already has points to it.
                if (IsGameType(type) && !owner.gameObject.m_IsAsset)
                {
                    // A reference to one of the game's scripts is pointed at any other live
                    // instance of that type, on any object. Unity links only the object that the
                    // scene or prefab serialized for that field.
                    MonoBehaviour held = s_Behaviours.FirstOrDefault(b => !b.m_Destroyed && b != owner && type.IsInstanceOfType(b));
                    if (held != null) return held;
                }
                if (type.IsAbstract || depth >= 3) return null;
                Component c = Child(owner, name).AddComponent(type);
                if (c is MonoBehaviour child) s_FillDepth[child] = depth + 1;
                return c;
            }
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material))
            {
                var blank = (Object)Activator.CreateInstance(type, true);
                blank.name = name;
                return blank;
            }
            if (!typeof(Object).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract && type.IsSerializable
                && type.GetConstructor(Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }

        static GameObject Child(MonoBehaviour owner, string name)
        {
            var go = new GameObject(name) { m_IsAsset = owner.gameObject.m_IsAsset };
            if (go.m_IsAsset) s_Objects.Remove(go);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is always 0.02 here, unlike Unity, where it is the measured length of the last
        /// frame scaled by timeScale. fixedDeltaTime has Unity's default value of 0.02 but cannot
        /// be set here, whereas Unity lets scripts change it.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float time => (float)Engine.s_Time;
        /// <summary>
        /// realtimeSinceStartup returns the same frame-counted game time as Time.time, not the real
        /// seconds since startup that Unity reports.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.s_Time;
        /// <summary>
        /// timeScale is only stored: deltaTime, time and the WaitForSeconds timers above do not use
        /// it. In Unity they are scaled by it, so a timeScale of 0 pauses them.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_YieldFrame;
        internal double m_WaitUntil;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// progress jumps from 0 to 1 only when the load finishes. Unity reports intermediate
        /// values while an asynchronous load runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        /// <summary>
        /// priority is stored but orders nothing here. Unity uses it to order queued asynchronous
        /// operations.
        /// </summary>
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
