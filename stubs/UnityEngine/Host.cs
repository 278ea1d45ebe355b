// Stand-in for Unity's player loop (Unity is not rebuilt here). Host is the small host-side API,
// under a name Unity doesn't use, with which the player and the tests register scene builders,
// load scenes, run frames and set the pointer and touches. Game time is simulated: it moves only
// as frames run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        const double Epsilon = 1e-5;

        public static Action<string> Output = Console.WriteLine;
        public static string DataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        public static bool QuitRequested;
        public static string SceneName { get; private set; } = "";

        // Input as the player or a test sets it: the pointer in world units, the mouse button,
        // the touches of this frame.
        public static Vector3 Pointer;
        public static bool MouseButton;
        public static readonly List<Touch> Touches = new List<Touch>();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static double now;
        internal static float timeScale = 1f, deltaTime;
        public static Texture2D Cursor { get; internal set; }

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static List<(Object target, double at)> destroys = new List<(Object, double)>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static string pendingScene;
        static bool loading, wasMouseButton;
        static GameObject mouseTarget;
        static double fixedTime;
        static long frame;

        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        /// <summary>Forgets the loaded scene and all timing, as a fresh start of the game does.</summary>
        public static void Reset()
        {
            roots.Clear();
            ForgetScene();
            Touches.Clear();
            pendingScene = null;
            MouseButton = wasMouseButton = QuitRequested = false;
            now = fixedTime = 0;
            timeScale = 1f;
            SceneName = "";
        }

        /// <summary>Destroys every object of the loaded scene and builds the named one, then wakes it.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var root in roots.ToList()) Destroy(root, 0f);
            EndOfFrame();
            ForgetScene();
            SceneName = sceneName;
            Output("== " + sceneName);
            loading = true;
            try
            {
                // A name with no registered builder still unloads the old scene and leaves an
                // empty one here. Unity instead logs an error for a scene missing from the build
                // and keeps the current scene.
                if (builders.TryGetValue(sceneName, out var build)) build();
            }
            finally
            {
                loading = false;
            }
            foreach (var root in roots.ToList()) Activated(root);
        }

        // What belonged to the objects of the scene that is gone: coroutines, invokes, timed
        // destroys, overlaps and the object under the mouse.
        static void ForgetScene()
        {
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            overlaps.Clear();
            mouseTarget = null;
        }

        internal static void RequestScene(string sceneName) => pendingScene = sceneName;

        /// <summary>Keeps a GameObject out of the loaded scene, as a prefab asset is.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isAsset = true;
            roots.Remove(go);
            return go;
        }

        public static Sprite MakeSprite(string name, float width, float height) => new Sprite { name = name, size = new Vector2(width, height) };
        public static AudioClip MakeClip(string name, float length) => new AudioClip { name = name, length = length };

        /// <summary>Every GameObject of the loaded scene, depth first.</summary>
        public static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(Tree);
        internal static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        internal static IEnumerable<GameObject> ActiveObjects() => Objects().Where(g => g.activeInHierarchy);
        static List<MonoBehaviour> Behaviours() => ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        /// <summary>
        /// Runs one frame in Unity's order, then the frame's end: destroys, then a scene load. The
        /// input action (a person's click or typing) runs where Unity handles input, after Start.
        /// </summary>
        public static void Frame(Action input = null)
        {
            frame++;
            deltaTime = FrameTime * timeScale;
            now += deltaTime;
            foreach (var b in Behaviours())
                if (b.awakened && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            while (fixedTime + 0.02 <= now + Epsilon)
            {
                fixedTime += 0.02;
                foreach (var b in Behaviours()) if (b.started) Send(b, "FixedUpdate");
            }
            if (deltaTime > 0) Triggers();
            input?.Invoke();
            MouseEvents();
            foreach (var b in Behaviours()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (var i in invokes.Where(i => i.at <= now + Epsilon).ToList())
            {
                invokes.Remove(i);
                var m = Method(i.owner.GetType(), i.method, 0);
                if (i.owner && m != null) Call(i.owner, m);
            }
            foreach (var c in routines.ToList())
                if (c.frame < frame && c.resumeAt <= now + Epsilon && (c.waitFor == null || c.waitFor.done))
                    Step(c);
            routines.RemoveAll(c => c.done);
            EndOfFrame();
            if (pendingScene != null)
            {
                var next = pendingScene;
                pendingScene = null;
                LoadScene(next);
            }
        }

        /// <summary>Runs frames for that many seconds (frames of FrameTime, whatever the time scale).</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)) && !QuitRequested; i++) Frame();
        }

        static void EndOfFrame()
        {
            var due = destroys.Where(d => d.at <= now + Epsilon).ToList();
            destroys.RemoveAll(d => d.at <= now + Epsilon);
            foreach (var (target, _) in due)
            {
                if (!target) continue;
                if (target is GameObject go)
                {
                    // Only OnDestroy is sent here. Unity first sends OnDisable to each enabled
                    // behaviour of an active object that is destroyed.
                    foreach (var g in Tree(go).ToList())
                        foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                            if (b.awakened) Send(b, "OnDestroy");
                    go.transform.parent = null;
                    roots.Remove(go);
                    foreach (var g in Tree(go)) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
                }
                else if (target is Component c)
                {
                    if (c is MonoBehaviour b && b.awakened) Send(b, "OnDestroy");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else target.destroyed = true;
            }
            routines.RemoveAll(c => !c.owner || !c.owner.gameObject.activeInHierarchy);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) destroys.Add((obj, t <= 0 ? double.MinValue : now + t));
        }

        // Awake (once) and OnEnable for every behaviour that the activation makes active, and
        // playOnAwake audio.
        internal static void Activated(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (var g in Tree(go).Where(g => g.activeInHierarchy).ToList())
                foreach (var c in g.components.ToList())
                {
                    if (c is MonoBehaviour b) Wake(b);
                    else if (c is AudioSource a && a.playOnAwake) a.Play();
                }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (loading) return;
            if (!b.awakened)
            {
                b.awakened = true;
                Send(b, "Awake");
            }
            if (b.enabled) Send(b, "OnEnable");
        }

        /// <summary>
        /// Unlike Unity, making an object inactive sends no OnDisable to the behaviours it
        /// deactivates. It only stops their audio and drops their coroutines, as Unity also does.
        /// </summary>
        internal static void Deactivated(GameObject go)
        {
            foreach (var a in Tree(go).SelectMany(g => g.components.OfType<AudioSource>())) a.Stop();
            routines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        internal static T Instantiate<T>(T original, Vector3 position) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            // Every instance field of each copied component is copied here, private and
            // non-serialized ones included. Unity's Instantiate copies only serialized fields and
            // leaves the others at their defaults.
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    for (var t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            roots.Add(copy);
            Activated(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag };
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
            }
            return copy;
        }

        // References into the copied tree point into the copy; collections are copied.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            // An array of value types, or a List<T>, comes back unchanged, so the clone shares it
            // with the original. Unity gives the clone its own copy of each serialized array and
            // list.
            if (value is Array a && !a.GetType().GetElementType().IsValueType)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is Dictionary<string, object> d) return new Dictionary<string, object>(d);
            return value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Output($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frame;
            c.waitFor = null;
            c.resumeAt = double.MinValue;
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                    break;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        c.resumeAt = now + w.seconds;
                        return;
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        c.waitFor = other;
                        return;
                    default:
                        return;
                }
            }
            c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, now + time));

        /// <summary>
        /// Only OnTriggerEnter2D is sent here, and neither object needs a Rigidbody2D. Unity also
        /// sends OnTriggerStay2D and OnTriggerExit2D, and sends none of them unless at least one of
        /// the two objects has a Rigidbody2D.
        /// </summary>
        static void Triggers()
        {
            var colliders = ActiveObjects().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var current = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    current.Add((a, b));
                    if (overlaps.Contains((a, b))) continue;
                    SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
            overlaps = current;
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent here. Unity also sends
        /// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
        /// </summary>
        static void MouseEvents()
        {
            if (MouseButton && !wasMouseButton)
            {
                mouseTarget = UnderPointer();
                if (mouseTarget) SendToObject(mouseTarget, "OnMouseDown");
            }
            else if (MouseButton && mouseTarget) SendToObject(mouseTarget, "OnMouseDrag");
            else if (!MouseButton && wasMouseButton && mouseTarget)
            {
                SendToObject(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
            wasMouseButton = MouseButton;
        }

        // The nearest object to the camera with a 2D or 3D collider under the pointer.
        static GameObject UnderPointer()
        {
            var hits = ActiveObjects().Where(g => g.components.Any(c => c is Collider2D c2 && c2.enabled && c2.Contains(Pointer)
                || c is BoxCollider b && b.enabled && b.ContainsXY(Pointer)));
            return hits.OrderBy(g => g.transform.position.z).FirstOrDefault();
        }

        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled && go.activeInHierarchy) Send(b, message, args);
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Method(b.GetType(), message, args.Length);
            if (m != null) Call(b, m, args);
        }

        // Messages are found by name, whatever their access, as Unity finds them.
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name)] = found;
        }

        internal static object Call(object target, MethodInfo m, params object[] args)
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

        /// <summary>Prints an exception as Unity's console does: its type and message, then where it was thrown.</summary>
        public static void LogException(Exception e)
        {
            var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Output($"{e.GetType().Name}: {e.Message}" + (at != null ? "\n  " + at : ""));
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal Coroutine waitFor;
        internal long frame;
        internal bool done;
    }

    public static class Time
    {
        public static float time => (float)Host.now;
        public static float deltaTime => Host.deltaTime;
        public static float timeScale { get => Host.timeScale; set => Host.timeScale = value; }
    }
}
