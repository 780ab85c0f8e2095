// Stand-in for the Unity engine's player loop, coroutines, scenes and Instantiate.
// It is not Unity: EngineHost is the host-side entry that tests and the example use to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSecondsRealtime(float time) => Seconds = time;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal string Name;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal Func<bool> Ready = () => true;
        internal int YieldFrame;
        internal bool Done;
    }

    /// <summary>The host's side of the engine: the scene's objects, frames, scenes and assets.</summary>
    public static class EngineHost
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly Dictionary<string, List<Object>> Assets = new Dictionary<string, List<Object>>();
        internal static string ActiveScene = "";
        internal static bool InFrame;
        private static string _pendingScene;

        /// <summary>Empties the scene, the assets, PlayerPrefs and the clock.</summary>
        public static void Reset()
        {
            foreach (var g in _objects) g._destroyed = true;
            _objects.Clear();
            _coroutines.Clear();
            _toDestroy.Clear();
            _sceneBuilders.Clear();
            Assets.Clear();
            PlayerPrefs.DeleteAll();
            Monetization.Monetization.Available.Clear();
            CnControls.CnInputManager._axes.Clear();
            ActiveScene = "";
            _pendingScene = null;
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = Time.deltaTime = 0;
            Time.frameCount = 0;
        }

        /// <summary>Runs this builder when SceneManager.LoadScene(name) is called.</summary>
        public static void RegisterScene(string name, Action builder) => _sceneBuilders[name] = builder;

        /// <summary>Puts an asset where Resources.Load finds it; a GameObject becomes a prefab.</summary>
        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject g) MakePrefab(g);
            if (!Assets.TryGetValue(path, out var list)) Assets[path] = list = new List<Object>();
            list.Add(asset);
        }

        /// <summary>Takes the object out of the scene: it is an asset only Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject prefab)
        {
            prefab._asset = true;
            return prefab;
        }

        public static void RunFrames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++) Step(deltaTime);
        }

        public static void RunSeconds(float seconds, float deltaTime = 0.02f) =>
            RunFrames((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);

        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            InFrame = true;
            try
            {
                var live = SceneObjects().ToList();
                foreach (var g in live) if (Live(g)) AwakeTree(g);
                ForEachBehaviour(live, b => !b._started, b => { b._started = true; Call(b, "Start", null); });
                // Step calls no FixedUpdate at any point, while Unity runs FixedUpdate on its own
                // fixed timestep alongside the frames.
                ForEachBehaviour(live, b => b._started, b => Call(b, "Update", null));
                foreach (var c in _coroutines.ToList())
                    if (!c.Done && c.YieldFrame < Time.frameCount && c.Ready()) Advance(c);
                ForEachBehaviour(live, b => b._started, b => Call(b, "LateUpdate", null));
                // A camera that sees the whole scene: a renderer becomes visible once it is live.
                foreach (var g in live.Where(g => Live(g) && !g._seen && g.GetComponent<Renderer>() != null))
                {
                    // Each object is marked once and gets OnBecameVisible a single time here;
                    // Unity sends it again whenever a renderer comes back into a camera's view.
                    g._seen = true;
                    g.SendMessage("OnBecameVisible");
                }
                // Bodies move once per frame by velocity times the scaled deltaTime, with no
                // gravity, drag or collisions, unlike Unity's physics step on the fixed timestep.
                foreach (var body in live.Where(Live).SelectMany(g => g.GetComponents<Rigidbody>()))
                    body.transform.position += body.velocity * Time.deltaTime;
            }
            finally
            {
                InFrame = false;
                EndFrame();
            }
        }

        private static bool Live(GameObject g) => !g._destroyed && g.activeInHierarchy;

        private static void ForEachBehaviour(List<GameObject> objects, Func<MonoBehaviour, bool> filter, Action<MonoBehaviour> act)
        {
            foreach (var g in objects)
                foreach (var b in g.GetComponents<MonoBehaviour>())
                    if (Live(g) && !b._destroyed && b.enabled && b._awoken && filter(b)) act(b);
        }

        internal static void Register(GameObject g) => _objects.Add(g);

        internal static IEnumerable<GameObject> SceneObjects() => _objects.Where(g => !g._destroyed && !IsAsset(g));

        private static bool IsAsset(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent) if (t.gameObject._asset) return true;
            return false;
        }

        internal static void AwakeTree(GameObject g)
        {
            if (IsAsset(g) || !g.activeInHierarchy) return;
            foreach (var b in g.GetComponents<MonoBehaviour>())
                if (!b._awoken)
                {
                    b._awoken = true;
                    Call(b, "Awake", null);
                }
            foreach (Transform child in g.transform) AwakeTree(child.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (_methods.TryGetValue((type, name, argCount), out var m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return _methods[(type, name, argCount)] = m;
        }

        // Calls a message method; one returning IEnumerator runs as a coroutine, as in Unity.
        internal static void Call(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = value != null ? FindMethod(b.GetType(), name, 1) : null;
            object[] args = m != null ? new[] { value } : null;
            m ??= FindMethod(b.GetType(), name, 0);
            if (m == null) return;
            try
            {
                if (m.Invoke(b, args) is IEnumerator routine) StartCoroutine(b, routine, name);
            }
            catch (TargetInvocationException e)
            {
                // A script's exception leaves Step and reaches the host, so the frame's remaining
                // scripts are skipped; Unity logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Name = name };
            c.Stack.Push(routine);
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            while (c.Stack.Count > 0)
            {
                if (!c.Stack.Peek().MoveNext())
                {
                    c.Stack.Pop();
                    continue;
                }
                object wait = c.Stack.Peek().Current;
                if (wait is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.YieldFrame = Time.frameCount;
                float at;
                switch (wait)
                {
                    case WaitForSeconds w:
                        at = Time.time + w.Seconds;
                        c.Ready = () => Time.time >= at - 1e-5f;
                        break;
                    case WaitForSecondsRealtime r:
                        at = Time.unscaledTime + r.Seconds;
                        c.Ready = () => Time.unscaledTime >= at - 1e-5f;
                        break;
                    case Coroutine other:
                        c.Ready = () => other.Done;
                        break;
                    default:
                        c.Ready = () => true;
                        break;
                }
                return;
            }
            c.Done = true;
            _coroutines.Remove(c);
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in _coroutines.Where(c => which(c)).ToList())
            {
                c.Done = true;
                _coroutines.Remove(c);
            }
        }

        internal static void StopInactiveCoroutines() =>
            StopCoroutines(c => c.Owner._destroyed || !c.Owner.gameObject.activeInHierarchy);

        internal static void QueueDestroy(Object o)
        {
            if (!ReferenceEquals(o, null)) _toDestroy.Add(o);
        }

        // Destroy takes effect here, at the end of the frame.
        private static void EndFrame()
        {
            var batch = _toDestroy.ToList();
            _toDestroy.Clear();
            foreach (var o in batch)
            {
                if (o is GameObject g) DestroyTree(g, true);
                else if (o is Component c && !(c is Transform))
                {
                    c._gameObject._components.Remove(c);
                    c._destroyed = true;
                }
                else o._destroyed = true;
            }
            StopCoroutines(c => c.Owner._destroyed);
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                LoadScene(scene);
            }
        }

        private static void DestroyTree(GameObject g, bool detach)
        {
            if (detach) g.transform.SetParent(null);
            foreach (Transform child in g.transform) DestroyTree(child.gameObject, false);
            // DestroyTree sends no OnDestroy to the destroyed scripts; Unity calls OnDestroy on
            // each awoken script of a destroyed object.
            g._destroyed = true;
            foreach (var c in g._components) c._destroyed = true;
            _objects.Remove(g);
        }

        // Asked for during a frame, the scene loads at the frame's end, as Unity loads it next frame.
        internal static void LoadScene(string name)
        {
            // Called outside a frame, the scene is replaced at once, inside the call; Unity always
            // finishes a LoadScene call in the next frame.
            if (InFrame)
            {
                _pendingScene = name;
                return;
            }
            foreach (var g in SceneObjects().Where(g => g.transform.parent == null && !g._keepOnLoad).ToList())
                DestroyTree(g, false);
            StopCoroutines(c => c.Owner._destroyed);
            ActiveScene = name;
            // A name with no builder still empties the scene and becomes the active scene, where
            // Unity refuses a scene missing from the build settings and keeps the current one.
            if (_sceneBuilders.TryGetValue(name, out var build)) build();
        }
    }

    // Instantiate: a deep copy of the object, its children and its components, with references
    // into the copied tree pointing at the copies, like Unity's serialized copy.
    internal static class Cloner
    {
        internal static T Clone<T>(T original, Vector3? position = null, Quaternion? rotation = null) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            EngineHost.AwakeTree(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy._activeSelf = source._activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source._components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        // The field types that Unity serializes: primitives, strings, engine objects, [Serializable]
        // structs and classes, and arrays or lists of them.
        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
                case string _:
                    return v;
            }
            if (v.GetType().IsValueType) return v;
            object clone = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, clone, map);
            return clone;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.</summary>
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = EngineHost.ActiveScene };
    }
}
