// Stand-in for the Unity engine's object model (Object, GameObject, components, Transform).
// It is not Unity: plain code, with just the members the game's scripts call, so they run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

        // A destroyed object compares equal to null and tests false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => EngineHost.QueueDestroy(obj);
        /// <summary>
        /// Unity applies DontDestroyOnLoad only to a root GameObject and warns for anything else.
        /// This stub instead walks up the parents from the target and marks the topmost GameObject.
        /// So a child here also keeps its whole hierarchy.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Root(target)._keepOnLoad = true;

        private static GameObject Root(Object o)
        {
            Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();

        /// <summary>
        /// Only components on active scene objects are searched here. So asking for GameObject or a
        /// ScriptableObject type finds nothing, whereas Unity's FindObjectsOfType can return those
        /// too.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            EngineHost.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g._components).Where(type.IsInstanceOfType).Cast<Object>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Clone(original, position, rotation);

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true, _keepOnLoad, _asset, _seen;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, unlike Unity, where a new GameObject
            // gets a plain Transform.
            transform = new RectTransform();
            Attach(transform);
            EngineHost.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            if (!value) EngineHost.StopInactiveCoroutines();
            else if (EngineHost.InFrame) EngineHost.AwakeTree(this);
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (EngineHost.InFrame) EngineHost.AwakeTree(this);
            return c;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go._components.OfType<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, found, includeInactive);
        }

        // Calls the named method, whatever its access, on each behaviour of this object.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in _components.OfType<MonoBehaviour>().ToArray())
                EngineHost.Call(b, methodName, value);
        }

        /// <summary>
        /// The whole argument is compared with the object's name. A path such as "Parent/Child"
        /// finds nothing here, while Unity treats a slash as a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) =>
            EngineHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that was never defined simply matches no object here, unlike Unity, which throws
        /// for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null) => _gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        /// <summary>
        /// Setting this only stores the flag. Unity also calls OnEnable or OnDisable when it
        /// changes.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, 0);
            return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(c => c.Owner == this && c.Name == methodName);
        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutines(c => c == routine);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here, whereas Unity also calls Awake and OnEnable on the new
        /// instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    // Positions add up along the parents (no rotation or scale of the parent is applied).
    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Vector3 m_LocalEuler;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;
        private Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position
        {
            get => _parent == null ? m_LocalPosition : _parent.position + m_LocalPosition;
            set => m_LocalPosition = _parent == null ? value : value - _parent.position;
        }

        public Vector3 eulerAngles
        {
            // Parent and child euler angles are added component by component. Unity instead
            // multiplies the rotations as quaternions, so the results differ once more than one
            // axis is rotated.
            get => _parent == null ? m_LocalEuler : _parent.eulerAngles + m_LocalEuler;
            set => m_LocalEuler = _parent == null ? value : value - _parent.eulerAngles;
        }

        public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }

        public Transform parent { get => _parent; set => SetParent(value); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position, euler = eulerAngles;
            _parent?._children.Remove(this);
            _parent = newParent;
            newParent?._children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                eulerAngles = euler;
            }
        }

        public void SetAsFirstSibling()
        {
            // A root transform is left where it is here, while Unity moves it to the top of the
            // scene's root objects.
            _parent?._children.Remove(this);
            _parent?._children.Insert(0, this);
        }

        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3(-(float)Math.Atan2(d.y, flat) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
