// Stand-in for the Unity engine: the host's driver (not Unity API) and the engine core behind it:
// the frame loop, the lifecycle messages, coroutines, Invoke timers, Instantiate, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's driver for this stand-in engine. Not Unity API.</summary>
    public static class Engine
    {
        internal class Timer { public MonoBehaviour owner; public string method; public float due, rate; }

        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Timer> Invokes = new List<Timer>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> _prefabBuilders = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        static readonly List<Component> _pendingStart = new List<Component>();
        static readonly List<(Object obj, float due)> _toDestroy = new List<(Object, float)>();
        static List<GameObject> _deferred; // objects whose Awake/OnEnable wait until a scene or clone is complete
        static int _assetDepth;
        static string _sceneToLoad;
        internal static float FixedAccum;
        internal static bool InFixed;
        internal static int Frame;
        internal static string ActiveScene = "";
        internal static bool AssetMode => _assetDepth > 0;

        /// <summary>Where TextAssets are read from (Resources.Load).</summary>
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>If set, PlayerPrefs are loaded from and saved to this file.</summary>
        public static string PlayerPrefsFile;
        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        public static void Reset()
        {
            Live.Clear(); Coroutines.Clear(); Invokes.Clear(); _scenes.Clear(); _prefabBuilders.Clear(); Prefabs.Clear();
            _pendingStart.Clear(); _toDestroy.Clear(); _deferred = null; _assetDepth = 0; _sceneToLoad = null;
            FixedAccum = 0; InFixed = false; Frame = 0; ActiveScene = ""; QuitRequested = false;
            Time.time = Time.deltaTime = 0; Input.Reset(); PlayerPrefs.Reset(); Physics.Reset(); Resources.Reset();
        }

        public static void RegisterScene(string name, Action build) => _scenes[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => _prefabBuilders[path] = build;

        internal static GameObject LoadPrefab(string path)
        {
            if (Prefabs.TryGetValue(path, out var go)) return go;
            if (!_prefabBuilders.TryGetValue(path, out var build)) return null;
            _assetDepth++;
            try { go = build(); } finally { _assetDepth--; }
            return Prefabs[path] = go;
        }

        public static void LoadFirstScene(string name) => LoadScene(name);
        internal static void QueueScene(string name)
        {
            if (!_scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
            else _sceneToLoad = name;
        }
        static void LoadScene(string name)
        {
            foreach (var go in Live.Where(g => g.transform.parent == null && !g._keep).ToArray()) DestroyNow(go);
            _toDestroy.RemoveAll(d => d.obj == null);
            ActiveScene = name;
            Deferred(_scenes[name]);
        }

        public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
        public static void SetMouse(Vector3 screenPosition, bool leftButtonDown) { Input.mousePosition = screenPosition; Input.Set(KeyCode.Mouse0, leftButtonDown); }

        public static void Step(float deltaTime)
        {
            Frame++;
            Time.deltaTime = deltaTime; Time.time += deltaTime;
            Input.BeginFrame();
            foreach (var c in _pendingStart.ToArray())
            {
                if (c._destroyed) { _pendingStart.Remove(c); continue; }
                if (!c._enabledCalled) continue;
                _pendingStart.Remove(c);
                c._started = true;
                if (Send(c, "Start") is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
            }
            FixedAccum += deltaTime;
            // Every whole fixedDeltaTime in the accumulator runs a FixedUpdate and physics step,
            // with no cap on how many run in one Step. Unity limits this catch-up through
            // Time.maximumDeltaTime.
            while (FixedAccum >= Time.fixedDeltaTime)
            {
                FixedAccum -= Time.fixedDeltaTime;
                InFixed = true;
                try { Broadcast("FixedUpdate"); Physics.Step(); } finally { InFixed = false; }
            }
            Broadcast("Update");
            foreach (var co in Coroutines.ToArray())
                if (co.Done) Coroutines.Remove(co);
                else
                {
                    bool ready;
                    try { ready = co.Ready(); } catch (Exception e) { Debug.LogError(e); co._stopped = true; continue; }
                    if (ready) co.Advance();
                }
            foreach (var t in Invokes.ToArray())
            {
                if (t.owner._destroyed) { Invokes.Remove(t); continue; }
                if (Time.time < t.due) continue;
                if (t.rate < 0) Invokes.Remove(t); else t.due += Math.Max(t.rate, 0.0001f);
                Send(t.owner, t.method);
            }
            Broadcast("LateUpdate");
            foreach (var d in _toDestroy.ToArray())
                if (d.due <= Time.time) { _toDestroy.Remove(d); DestroyNow(d.obj); }
            if (_sceneToLoad != null) { var s = _sceneToLoad; _sceneToLoad = null; LoadScene(s); }
        }

        static void Broadcast(string message)
        {
            foreach (var go in Live.ToArray())
                if (!go._destroyed && go.activeInHierarchy)
                    foreach (var c in go._comps.ToArray())
                        if (c._started && c._enabledCalled && !c._destroyed) Send(c, message);
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (_methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return _methods[(type, name, args)] = m;
        }
        /// <summary>Calls a message method by name (with one argument if it takes one), as Unity does;
        /// an exception is logged, not thrown.</summary>
        internal static object Send(Component c, string name, object arg = null, bool withArg = false)
        {
            var m = (withArg ? FindMethod(c.GetType(), name, 1) : null) ?? FindMethod(c.GetType(), name, 0);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (Exception e) { Debug.LogError(e is TargetInvocationException t ? t.InnerException : e); return null; }
        }

        // ---- lifecycle ----
        internal static void Deferred(Action build)
        {
            var outer = _deferred;
            _deferred ??= new List<GameObject>();
            try { build(); }
            finally
            {
                if (outer == null)
                {
                    var list = _deferred; _deferred = null;
                    foreach (var go in list) Refresh(go, false);
                }
            }
        }
        /// <summary>Brings the components of go (and its children if deep) in line with their active and
        /// enabled state: Awake, OnEnable or OnDisable as needed.</summary>
        internal static void Refresh(GameObject go, bool deep)
        {
            if (go._asset || go._destroyed) return;
            if (_deferred != null) { _deferred.AddRange(deep ? go.transform.SelfAndDescendants().Select(t => t.gameObject) : new[] { go }); return; }
            foreach (var g in deep ? go.transform.SelfAndDescendants().Select(t => t.gameObject) : new[] { go })
                foreach (var c in g._comps.ToArray())
                {
                    if (c._destroyed || g._destroyed) continue;
                    bool active = g.activeInHierarchy, on = active && (!(c is Behaviour b) || b.enabled);
                    if (active && !c._awoken) { c._awoken = true; Send(c, "Awake"); }
                    if (on && !c._enabledCalled && !c._destroyed)
                    {
                        c._enabledCalled = true;
                        Send(c, "OnEnable");
                        if (!c._started && !_pendingStart.Contains(c)) _pendingStart.Add(c);
                    }
                    else if (!on && c._enabledCalled) { c._enabledCalled = false; Send(c, "OnDisable"); }
                }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Coroutines.Add(co);
            co.Advance();
            return co;
        }

        // ---- destroy ----
        internal static void DestroyLater(Object obj, float t)
        {
            if (obj != null) _toDestroy.Add((obj, Time.time + t));
        }
        /// <summary>
        /// Destroying a Transform does nothing here. Unity instead logs an error that the Transform
        /// component can't be destroyed and that Destroy should be called on the game object.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
                foreach (var g in all) foreach (var c in g._comps.ToArray()) if (c._enabledCalled) { c._enabledCalled = false; Send(c, "OnDisable"); }
                foreach (var g in all) foreach (var c in g._comps.ToArray()) if (c._awoken) Send(c, "OnDestroy");
                go.transform._parent?._children.Remove(go.transform);
                go.transform._parent = null;
                foreach (var g in all) { g._destroyed = true; Live.Remove(g); foreach (var c in g._comps) c._destroyed = true; }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c._enabledCalled) { c._enabledCalled = false; Send(c, "OnDisable"); }
                if (c._awoken) Send(c, "OnDestroy");
                c._destroyed = true;
                c._go?._comps.Remove(c);
            }
            else if (!(obj is Transform)) obj._destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("This stand-in instantiates GameObjects and components only.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = null;
            Deferred(() =>
            {
                root = CopyTree(srcGo.transform, map).gameObject;
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, pair.Value, map, true);
                foreach (var c in map.Values.OfType<Component>().ToArray()) c.OnAfterClone();
                root.name = srcGo.name + "(Clone)";
                if (pos.HasValue) { root.transform.localPosition = pos.Value; root.transform.localRotation = rot.Value; }
            });
            return original is GameObject ? root : (Object)map[original];
        }
        static Transform CopyTree(Transform src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.gameObject.name, false) { tag = src.gameObject.tag, layer = src.gameObject.layer };
            go._activeSelf = src.gameObject._activeSelf;
            map[src.gameObject] = go;
            foreach (var c in src.gameObject._comps)
            {
                if (c._destroyed) continue;
                var copy = c is Transform ? new Transform() : (Component)Activator.CreateInstance(c.GetType(), true);
                copy._go = go;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                go._comps.Add(copy);
                map[c] = copy;
            }
            var t = go.transform;
            t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
            foreach (var child in src._children.Where(ch => !ch._destroyed))
            {
                var ct = CopyTree(child, map);
                ct._parent = t; t._children.Add(ct);
            }
            return t;
        }
        // Copies the fields Unity would serialize (public or [SerializeField] fields of serializable types;
        // the stand-in components' own classes: all their state), re-pointing references into the copied tree.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, bool component)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool all = component && t.Assembly.GetName().Name is "UnityEngine" or "FairyGUI" or "Plugins";
                    if (!all && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }
        static bool Serializable(Type t)
        {
            // Arrays, including multidimensional ones, and lists of arrays or lists count as
            // serializable here. Unity's serializer skips nested collections and multidimensional
            // arrays, so such fields are copied here but would not be by Unity.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Namespace == "UnityEngine" && t.IsValueType || SerializableClass(t);
        }
        static bool SerializableClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        static object Remap(object v, Dictionary<object, object> map)
        {
            // A null field stays null in the copy. Unity's serializer gives a null field of a
            // [Serializable] class type a new empty instance.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) nl.Add(Remap(e, map));
                return nl;
            }
            if (!SerializableClass(type)) return v;
            var copy = Activator.CreateInstance(type, true); // a [Serializable] class is copied as Unity does
            // Recording the copy in map makes two fields that held the same object share one copy.
            // Unity's serializer stores plain [Serializable] classes inline, so each such field
            // would get its own separate copy.
            map[v] = copy;
            CopyFields(v, copy, map, false);
            return copy;
        }
    }
}
