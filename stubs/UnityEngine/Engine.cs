// Stand-in for the Unity engine: the frame loop (not in Unity) that the host and the tests drive,
// with the lifecycle calls in Unity's order, Invoke timers, coroutines, pointer input and triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        private static readonly List<(Object obj, float at)> PendingDestroy = new List<(Object, float)>();
        private static readonly HashSet<(Collider, Collider)> Overlaps = new HashSet<(Collider, Collider)>();
        private static readonly Queue<(int kind, Vector3 pos)> PointerEvents = new Queue<(int, Vector3)>();
        private static GameObject _pressed;
        private static string _pendingLabel;

        /// <summary>While true, Awake/OnEnable of new components wait for FlushDeferred.</summary>
        public static bool Deferring { get; set; }
        internal static bool BuildingPrefab;

        /// <summary>Raised by Reset so that libraries can drop their static state.</summary>
        public static event Action OnReset;
        /// <summary>Native dialogs register here; a pressed label goes to the first that takes it, else to IMGUI.</summary>
        public static readonly List<Func<string, bool>> LabelHandlers = new List<Func<string, bool>>();
        /// <summary>Exceptions thrown by game code, logged as Unity logs them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static bool LabelPressed { get; private set; }

        /// <summary>Every GameObject created inside the scope is a prefab: out of every scene, no lifecycle.</summary>
        public static IDisposable PrefabScope()
        {
            BuildingPrefab = true;
            return new Scope(() => BuildingPrefab = false);
        }

        public static IDisposable DeferScope(bool flush = true)
        {
            bool wasDeferring = Deferring;
            Deferring = true;
            return new Scope(() =>
            {
                Deferring = wasDeferring;
                if (flush && !wasDeferring) FlushDeferred();
            });
        }

        private sealed class Scope : IDisposable
        {
            private readonly Action _end;
            public Scope(Action end) => _end = end;
            public void Dispose() => _end();
        }

        internal static void Register(GameObject go)
        {
            if (!go.IsPrefab) Objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b && !c.gameObject.IsPrefab) Behaviours.Add(b);
            if (!Deferring) Wake(c);
        }

        private static void FlushDeferred()
        {
            foreach (var go in Objects.ToList()) RefreshActive(go, false);
        }

        private static void Wake(Component c)
        {
            var go = c.gameObject;
            if (go.IsPrefab || go.Destroyed || !go.activeInHierarchy) return;
            go.ActiveState = true;
            if (c is Behaviour b)
            {
                if (!b.Awoken)
                {
                    b.Awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && !b.EnabledState && !b.Destroyed && go.activeInHierarchy)
                {
                    b.EnabledState = true;
                    Send(b, "OnEnable");
                }
            }
        }

        /// <summary>Fires Awake/OnEnable/OnDisable for the subtree whose active-in-hierarchy state changed.</summary>
        internal static void RefreshActive(GameObject go, bool recurse = true)
        {
            if (go.IsPrefab || Deferring) return;
            if (go.activeInHierarchy)
            {
                go.ActiveState = true;
                foreach (var c in go.Components.ToList()) Wake(c);
            }
            else if (go.ActiveState)
            {
                go.ActiveState = false;
                foreach (var b in go.Components.OfType<Behaviour>().ToList()) Disable(b);
                foreach (var m in go.Components.OfType<MonoBehaviour>()) m.StopAllCoroutines();
            }
            if (recurse) foreach (Transform child in go.transform) RefreshActive(child.gameObject);
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (b.gameObject.IsPrefab || Deferring || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Disable(b);
        }

        private static void Disable(Behaviour b)
        {
            if (!b.EnabledState) return;
            b.EnabledState = false;
            Send(b, "OnDisable");
        }

        internal static object Send(Component target, string message, params object[] args)
        {
            try
            {
                return Messages.Call(target, message, args);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        /// <summary>An exception of game code: kept for the tests and logged, as the engine logs it.</summary>
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void ScheduleDestroy(Object obj, float t) => PendingDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.Destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.Components.ToList()) DestroyComponent(c);
                go.Destroyed = true;
                go.transform.DetachFromParent();
                Objects.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.Components.Remove(c);
            }
            else obj.Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.Destroyed) return;
            if (c is Behaviour b)
            {
                if (b.gameObject.activeInHierarchy) Disable(b);
                if (b is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                    m.CancelInvoke();
                }
                if (b.Awoken) Send(b, "OnDestroy");
                Behaviours.Remove(b);
            }
            c.Destroyed = true;
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            ProcessPointer();
            RunStarts();
            foreach (var b in LiveBehaviours()) if (b.Started && b.isActiveAndEnabled) Send(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (var b in LiveBehaviours()) if (b.Started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            AudioSource.AdvanceAll(Time.deltaTime);
            // Triggers are checked once a frame after LateUpdate, by bounds overlap, and no
            // FixedUpdate is ever sent; Unity reports triggers in its physics step, before Update.
            CheckTriggers();
            bool labelPending = _pendingLabel != null;
            GUI.PressedLabel = _pendingLabel;
            _pendingLabel = null;
            // OnGUI gets one pass a frame, where Unity calls it several times a frame, once for
            // each GUI event such as Layout and Repaint.
            foreach (var b in LiveBehaviours()) if (b.isActiveAndEnabled) Send(b, "OnGUI");
            // A label pressed for IMGUI counts when a button of that label took it.
            if (labelPending) LabelPressed = GUI.PressedLabel == null;
            GUI.EndPass();
            RunCoroutines(true);
            foreach (var d in PendingDestroy.Where(d => d.at <= Time.time).ToList())
            {
                PendingDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            SceneManager.ProcessPending();
        }


        /// <summary>Runs frames for the given seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        private static List<MonoBehaviour> LiveBehaviours() => Behaviours.OfType<MonoBehaviour>().Where(b => !b.Destroyed).ToList();

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = LiveBehaviours().Where(b => !b.Started && b.Awoken && b.isActiveAndEnabled).ToList();
                if (pending.Count == 0) return;
                foreach (var b in pending)
                {
                    if (b.Started || !b.isActiveAndEnabled) continue;
                    b.Started = true;
                    Send(b, "Start");
                }
            }
        }

        internal sealed class InvokeEntry
        {
            public readonly string Method;
            public float At;
            public readonly float Repeat;
            public InvokeEntry(string method, float at, float repeat) { Method = method; At = at; Repeat = repeat; }
        }

        private static void RunInvokes()
        {
            foreach (var b in LiveBehaviours())
            {
                foreach (var entry in b.Invokes.Where(i => i.At <= Time.time + 1e-4f).OrderBy(i => i.At).ToList())
                {
                    if (b.Destroyed || !b.Invokes.Contains(entry)) continue;
                    if (entry.Repeat >= 0) entry.At += Math.Max(entry.Repeat, FrameTime);
                    else b.Invokes.Remove(entry);
                    if (!b.gameObject.activeInHierarchy) continue;
                    Send(b, entry.Method);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var b in LiveBehaviours())
            {
                foreach (var c in b.Coroutines.ToList())
                {
                    if (c.Done || c.WaitsForEndOfFrame != endOfFrame || !c.Ready()) continue;
                    c.Step();
                }
            }
        }

        // --- pointer input -------------------------------------------------------------------

        public static void PointerDown(float x, float y) => PointerEvents.Enqueue((0, new Vector3(x, y)));
        public static void PointerMove(float x, float y) => PointerEvents.Enqueue((1, new Vector3(x, y)));
        public static void PointerUp() => PointerEvents.Enqueue((2, Input.mousePosition));

        /// <summary>
        /// The pointer hits whichever collider bounds hold its world point, with no camera ray, and
        /// OnMouseEnter, OnMouseOver and OnMouseExit are never sent, unlike Unity.
        /// </summary>
        private static void ProcessPointer()
        {
            while (PointerEvents.Count > 0)
            {
                var (kind, pos) = PointerEvents.Dequeue();
                Input.mousePosition = pos;
                if (kind == 0)
                {
                    Input.Press(true);
                    // Any layer can take the press, Ignore Raycast too, though Unity sends no
                    // mouse events to objects on that layer.
                    _pressed = HitAt(pos)?.gameObject;
                    if (_pressed != null) SendToObject(_pressed, "OnMouseDown");
                }
                else if (kind == 2)
                {
                    Input.Press(false);
                    var down = _pressed;
                    _pressed = null;
                    if (down == null || down.Destroyed) continue;
                    SendToObject(down, "OnMouseUp");
                    if (HitAt(pos)?.gameObject == down) SendToObject(down, "OnMouseUpAsButton");
                }
            }
            if (_pressed != null && !_pressed.Destroyed && Input.GetMouseButton(0)) SendToObject(_pressed, "OnMouseDrag");
        }

        /// <summary>Sends the message to every active and enabled behaviour of the object.</summary>
        private static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled)) Send(b, message, args);
        }

        /// <summary>The nearest (smallest z) enabled collider under a world point.</summary>
        public static Collider HitAt(Vector3 point) => CollidersAt(point).FirstOrDefault();

        internal static IEnumerable<Collider> CollidersAt(Vector3 point) =>
            ActiveColliders().Where(c => c.bounds.Contains(point))
                .Select((c, i) => (c, i)).OrderBy(p => p.c.bounds.center.z).ThenByDescending(p => p.i).Select(p => p.c);

        public static List<Collider> ActiveColliders() =>
            Objects.Where(g => !g.Destroyed && g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();

        private static void CheckTriggers()
        {
            var colliders = ActiveColliders();
            var bounds = colliders.Select(c => c.bounds).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                var a = colliders[i];
                var b = colliders[j];
                // A pair needs just one trigger and overlapping bounds, and two colliders of one
                // object never pair; Unity also needs a Rigidbody on one side and sends
                // OnTriggerStay, which is never sent here.
                if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !bounds[i].Intersects(bounds[j])) continue;
                now.Add((a, b));
            }
            foreach (var (a, b) in now.Where(p => !Overlaps.Contains(p)).ToList())
            {
                SendToObject(a.gameObject, "OnTriggerEnter", b);
                SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
            foreach (var (a, b) in Overlaps.Where(p => !now.Contains(p)).ToList())
            {
                if (a.Destroyed || b.Destroyed || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                SendToObject(a.gameObject, "OnTriggerExit", b);
                SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            Overlaps.Clear();
            Overlaps.UnionWith(now);
        }

        // --- host commands ---------------------------------------------------------------------

        /// <summary>Presses an on-screen button by its label (IMGUI or a native dialog) on the next frame.</summary>
        public static void PressLabel(string label)
        {
            foreach (var handler in LabelHandlers.ToList())
            {
                if (handler(label))
                {
                    LabelPressed = true;
                    return;
                }
            }
            _pendingLabel = label;
        }

        public static void Pause(bool paused)
        {
            foreach (var b in LiveBehaviours().Where(b => b.isActiveAndEnabled)) Send(b, "OnApplicationPause", paused);
        }

        public static void Quit()
        {
            foreach (var b in LiveBehaviours().Where(b => b.isActiveAndEnabled)) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Drops every object and all state, for a fresh start (tests).</summary>
        public static void Reset()
        {
            Objects.Clear();
            Behaviours.Clear();
            PendingDestroy.Clear();
            Overlaps.Clear();
            PointerEvents.Clear();
            LabelHandlers.Clear();
            Exceptions.Clear();
            _pressed = null;
            _pendingLabel = null;
            Deferring = false;
            BuildingPrefab = false;
            Time.Reset();
            Input.Reset();
            Random.InitState(Random.Seed);
            PlayerPrefs.Reset();
            Resources.Reset();
            SceneManager.Reset();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            OnReset?.Invoke();
        }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _current;
        internal readonly IEnumerator Root;
        internal readonly string MethodName;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            Root = routine;
            MethodName = routine?.GetType().Name;
            if (MethodName != null && MethodName.StartsWith("<")) MethodName = MethodName.Substring(1, MethodName.IndexOf('>') - 1);
            _stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame => _current is WaitForEndOfFrame;

        internal bool Ready()
        {
            switch (_current)
            {
                case WaitForSeconds w: return Time.time >= w.Until - 1e-4f;
                case Coroutine c: return c.Done;
                // WaitForFixedUpdate, like null, resumes on the next frame's pass after Update, as
                // no fixed step runs.
                default: return true;
            }
        }

        internal void Step()
        {
            while (_stack.Count > 0 && !Done)
            {
                var top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Done = true;
                    break;
                }
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }
                _current = top.Current;
                if (_current is WaitForSeconds w) w.Until = Time.time + w.Seconds;
                if (_current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                return;
            }
            Done = true;
            _owner?.Coroutines.Remove(this);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        internal float Until;
        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public static class Time
    {
        /// <summary>
        /// Always one 1/60 s frame times timeScale, where Unity measures each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Simulated time that moves only as frames run, not the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            time += dt * timeScale;
            unscaledTime += dt;
        }

        internal static void Reset()
        {
            time = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    /// <summary>The pointer as the mouse: the host moves it in world units (the camera maps one to one).</summary>
    public static class Input
    {
        private static bool _held;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// No touch is ever reported and only button 0 can be held; the host's pointer acts as the
        /// mouse.
        /// </summary>
        public static int touchCount => 0;
        public static bool GetMouseButton(int button) => button == 0 && _held;

        internal static void Press(bool down) => _held = down;

        internal static void Reset()
        {
            _held = false;
            mousePosition = Vector3.zero;
        }
    }
}
