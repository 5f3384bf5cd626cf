// Stand-in for the Unity engine: objects, components, the transform hierarchy and the object lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public partial class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        internal bool Destroyed;

        private string _name;
        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Destroyed, bNull = b is null || b.Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o is null && this == null;
        public override int GetHashCode() => _id;
        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, null);
        /// <summary>
        /// worldPositionStays is ignored in this stub, unlike Unity, where false keeps the
        /// original's local position, rotation and scale under the new parent rather than its world
        /// ones.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, position, rotation);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            var result = new List<Object>();
            foreach (var go in Engine.Objects.ToList())
            {
                if (go.Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                result.AddRange(go.Components.Where(c => !c.Destroyed && type.IsInstanceOfType(c)));
            }
            return result.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public partial class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;
        internal bool ActiveState;
        internal bool DontDestroy;

        /// <summary>Prefabs stay out of every scene and get no lifecycle calls (see Engine.PrefabScope).</summary>
        public bool IsPrefab { get; internal set; }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;
        public Scene scene => DontDestroy || transform.parent == null ? (DontDestroy ? Scene.DontDestroy : CreatedInScene) : transform.root.gameObject.scene;
        internal Scene CreatedInScene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            IsPrefab = Engine.BuildingPrefab;
            CreatedInScene = SceneManager.GetActiveScene();
            transform = new Transform();
            transform.Attach(this);
            Components.Add(transform);
            Engine.Register(this);
            foreach (var type in components) AddComponent(type);
        }

        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Engine.RefreshActive(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => Components.Where(c => !c.Destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => Components.FirstOrDefault(c => !c.Destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => Components.Where(c => !c.Destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // options is ignored in this stub: a message that no component handles passes
            // silently, unlike Unity, which logs an error when RequireReceiver, the default, is
            // given and nothing receives it.
            foreach (var b in GetComponents<MonoBehaviour>()) Messages.Call(b, methodName, value == null ? Array.Empty<object>() : new[] { value });
        }

        public static GameObject Find(string name) =>
            Engine.Objects.FirstOrDefault(g => !g.Destroyed && !g.IsPrefab && g.activeInHierarchy && (g.name == name || g.transform.Path == name || g.transform.Path.EndsWith("/" + name)));

        /// <summary>
        /// A tag that is not defined just finds nothing and gives null in this stub, unlike Unity,
        /// which throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(g => !g.Destroyed && !g.IsPrefab && g.activeInHierarchy && g.tag == tag);
    }

    public partial class Component : Object
    {
        private GameObject _gameObject;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public override string name { get => _gameObject?.name; set => _gameObject.name = value; }

        internal void Attach(GameObject go) => _gameObject = go;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public bool CompareTag(string t) => _gameObject.CompareTag(t);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            _gameObject.SendMessage(methodName, value, options);
    }

    public partial class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool Awoken;
        internal bool EnabledState;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.RefreshEnabled(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && !Destroyed && gameObject != null && gameObject.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool Started;
        internal readonly List<Engine.InvokeEntry> Invokes = new List<Engine.InvokeEntry>();
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time) => Invokes.Add(new Engine.InvokeEntry(methodName, Time.time + time, -1));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Invokes.Add(new Engine.InvokeEntry(methodName, Time.time + time, repeatRate));

        public void CancelInvoke() => Invokes.Clear();
        public void CancelInvoke(string methodName) => Invokes.RemoveAll(i => i.Method == methodName);
        public bool IsInvoking() => Invokes.Count > 0;
        public bool IsInvoking(string methodName) => Invokes.Any(i => i.Method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Messages.Call(this, methodName));

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Done = true;
            Coroutines.Remove(routine);
        }

        public void StopCoroutine(IEnumerator routine) => StopCoroutine(Coroutines.FirstOrDefault(c => c.Root == routine));
        public void StopCoroutine(string methodName) => Coroutines.Where(c => c.MethodName == methodName).ToList().ForEach(StopCoroutine);

        public void StopAllCoroutines()
        {
            foreach (var c in Coroutines) c.Done = true;
            Coroutines.Clear();
        }

    }

    public partial class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => _children.Count;
        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
        internal string Path => _parent == null ? name : _parent.Path + "/" + name;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 translation) => position += translation;
        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == _parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?._children.Remove(this);
            _parent = newParent;
            _parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.RefreshActive(gameObject);
        }


        public Transform Find(string n)
        {
            var parts = n.Split('/');
            var current = this;
            foreach (var part in parts)
            {
                current = current._children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        internal void DetachFromParent()
        {
            _parent?._children.Remove(this);
            _parent = null;
        }
    }

    /// <summary>Calls engine messages (Awake, Update, OnMouseDown...) by name, as Unity does.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> Cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int argCount)
        {
            if (Cache.TryGetValue((type, name, argCount), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            }
            return Cache[(type, name, argCount)] = m;
        }

        public static object Call(object target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
