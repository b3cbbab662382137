// Engine stand-in (not Unity): the frame loop, messages by name, coroutines, scene loading and
// the record of what scripts threw. The example program is the host that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frame loop that the example program drives. Each Frame first starts new behaviours,
    /// then runs fixed steps from an accumulator, then Update, coroutines, LateUpdate and OnGUI,
    /// and finally applies queued destroys and scene loads. Messages go out by name through cached
    /// reflection, and a script's exception is recorded in Exceptions while the frame goes on.
    /// Components created while a scene builder runs wait in a pending list and are woken together
    /// after it finishes.
    /// </summary>
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public AsyncOperation operation;
            public int frame;
        }

        class Load
        {
            public string name;
            public bool additive;
            public AsyncOperation operation;
        }

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Component> _pendingAwake = new List<Component>();
        static readonly HashSet<Object> _pendingDestroy = new HashSet<Object>();
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly List<Load> _loads = new List<Load>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();
        static bool _building;
        static float _fixedAccumulator;

        /// <summary>Where logs, scene loads and device reports are printed.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Every exception a script threw; the frame went on after each.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>What the device stand-ins were asked, in order.</summary>
        public static readonly List<string> Reports = new List<string>();
        public static int FrameCount { get; private set; }

        public static void RegisterScene(string name, Action builder) { _scenes[name] = builder; }
        public static IEnumerable<GameObject> Objects { get { return _objects.ToList(); } }

        public static void Report(string what)
        {
            Reports.Add(what);
            Output("[device] " + what);
        }

        /// <summary>Clears the scene, time, input and the records, and rereads the prefs file (for tests).</summary>
        public static void Reset()
        {
            Unload();
            _loads.Clear();
            Exceptions.Clear();
            Reports.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.Reload();
            Application.loadedLevelName = string.Empty;
            _fixedAccumulator = 0;
        }

        /// <summary>Loads a scene at once, as the player's first scene.</summary>
        public static void Start(string scene)
        {
            RequestLoad(scene, false, new AsyncOperation());
            ProcessLoads();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>One frame; the input, if any, reaches the scripts after the new ones have started, and what it activates starts before its first update.</summary>
        public static void Frame(Action input = null)
        {
            FrameCount++;
            Time.BeginFrame();
            CallStarts();
            if (input != null) { input(); CallStarts(); }
            _fixedAccumulator += Time.deltaTime;
            while (Time.timeScale > 0 && _fixedAccumulator >= Time.fixedDeltaTime)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                CallStarts();
            }
            Broadcast("Update");
            StepRoutines();
            Broadcast("LateUpdate");
            // OnGUI is called once per frame here, unlike Unity, which calls it at least twice per
            // frame (layout and repaint) and again for input events.
            Broadcast("OnGUI");
            Input.EndFrame();
            DestroyPending();
            ProcessLoads();
        }

        internal static void Register(GameObject g) { _objects.Add(g); }

        internal static IEnumerable<GameObject> Active() { return _objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList(); }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform)
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static Object[] FindObjects(Type type, bool inactiveToo)
        {
            IEnumerable<GameObject> objects = _objects.Where(g => !g.destroyed && (inactiveToo || g.activeInHierarchy)).ToList();
            if (typeof(GameObject).IsAssignableFrom(type)) return objects.Cast<Object>().ToArray();
            return objects.SelectMany(g => g.GetComponents(type)).Cast<Object>().ToArray();
        }

        /// <summary>A prefab: kept out of the scene, so only its copies take part.</summary>
        public static GameObject Prefab(GameObject g)
        {
            foreach (GameObject part in Subtree(g).ToList()) _objects.Remove(part);
            foreach (Component c in Subtree(g).SelectMany(p => p.components)) _pendingAwake.Remove(c);
            return g;
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            if (!source.activeSelf) copy.SetActive(false);
            // Component fields are copied shallowly, so a copied reference to an object inside the
            // source hierarchy still points at the source, unlike Unity's Instantiate, which
            // copies serialized fields and remaps such references to the clone.
            MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)memberwise.Invoke(c, null);
                cc.gameObject = copy;
                cc.awoken = false;
                copy.components.Add(cc);
            }
            foreach (Transform child in source.transform) Clone(child.gameObject, copy.transform);
            return copy;
        }

        internal static void AwakeAll(GameObject root)
        {
            foreach (GameObject g in Subtree(root).ToList())
                foreach (Component c in g.components.ToList()) Added(c);
        }

        internal static void Added(Component c)
        {
            if (_building) { _pendingAwake.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Send(c, "Awake");
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void ChangeActive(GameObject root, Action change)
        {
            List<GameObject> subtree = Subtree(root).ToList();
            Dictionary<GameObject, bool> before = subtree.ToDictionary(g => g, g => g.activeInHierarchy);
            change();
            foreach (GameObject g in subtree)
            {
                bool now = g.activeInHierarchy;
                if (now == before[g] || _building) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (now && !c.awoken) Wake(c);
                    else if (Enabled(c)) Send(c, now ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null)) _pendingDestroy.Add(o);
        }

        static void DestroyPending()
        {
            foreach (Object o in _pendingDestroy.ToList())
            {
                GameObject g = o as GameObject;
                if (g != null) DestroyNow(g);
                else if (o is Component && !o.destroyed)
                {
                    Component c = (Component)o;
                    if (Enabled(c) && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            _pendingDestroy.Clear();
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            List<GameObject> subtree = Subtree(g).ToList();
            foreach (GameObject part in subtree)
            {
                if (part.activeInHierarchy)
                    foreach (Component c in part.components.ToList())
                        if (Enabled(c)) Send(c, "OnDisable");
            }
            if (g.transform.parent != null) g.transform.parent = null;
            foreach (GameObject part in subtree)
            {
                part.destroyed = true;
                foreach (Component c in part.components)
                {
                    if (c.awoken) Send(c, "OnDestroy");
                    c.destroyed = true;
                }
                _objects.Remove(part);
            }
        }

        static void Unload()
        {
            foreach (GameObject g in _objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(g);
            _objects.Clear();
            _pendingAwake.Clear();
            _pendingDestroy.Clear();
            _routines.Clear();
            _started.Clear();
        }

        internal static void RequestLoad(string name, bool additive, AsyncOperation operation)
        {
            _loads.Add(new Load { name = name, additive = additive, operation = operation });
        }

        static void ProcessLoads()
        {
            while (_loads.Count > 0)
            {
                Load load = _loads[0];
                _loads.RemoveAt(0);
                Action builder;
                if (!_scenes.TryGetValue(load.name, out builder))
                {
                    Debug.LogError("Level '" + load.name + "' could not be loaded because it has not been added to the build settings.");
                    continue;
                }
                if (!load.additive) Unload();
                Output((load.additive ? "Loaded scene (additive) " : "Loaded scene ") + load.name);
                _building = true;
                try { builder(); }
                finally { _building = false; }
                if (!load.additive) Application.loadedLevelName = load.name;
                foreach (Component c in _pendingAwake.ToList())
                    if (c.gameObject.activeInHierarchy) Wake(c);
                _pendingAwake.Clear();
                load.operation.isDone = true;
                // The level index sent is the scene's place among the registered names as the
                // dictionary lists them, not a build-settings index as in Unity.
                if (!load.additive) Broadcast("OnLevelWasLoaded", _scenes.Keys.ToList().IndexOf(load.name));
            }
        }

        /// <summary>An awoken, enabled behaviour: one that gets OnDisable when it stops.</summary>
        static bool Enabled(Component c)
        {
            Behaviour b = c as Behaviour;
            return b != null && b.awoken && b.enabled;
        }

        /// <summary>Checked again for each behaviour, since an earlier script may have changed it.</summary>
        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && Enabled(b) && b.gameObject.activeInHierarchy;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Runs).ToList();
        }

        static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour b in Running())
            {
                if (Runs(b)) Send(b, method, args);
            }
        }

        static void CallStarts()
        {
            bool more = true;
            while (more)
            {
                more = false;
                foreach (MonoBehaviour b in Running())
                {
                    if (!Runs(b) || !_started.Add(b)) continue;
                    more = true;
                    Send(b, "Start");
                }
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            MethodInfo found;
            if (_methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            }
            _methods[(type, name)] = found;
            return found;
        }

        /// <summary>Sends a message by name, as the engine does; a script's exception is logged and kept.</summary>
        internal static object Send(Component target, string method, params object[] args)
        {
            if (!(target is MonoBehaviour)) return null;
            MethodInfo m = Method(target.GetType(), method);
            if (m == null) return null;
            ParameterInfo[] parameters = m.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length && i < args.Length; i++)
            {
                object v = args[i];
                Type p = parameters[i].ParameterType;
                values[i] = v != null && !p.IsInstanceOfType(v) && v is IConvertible ? Convert.ChangeType(v, p) : v;
            }
            try
            {
                return m.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
                return null;
            }
        }

        internal static object Call(MonoBehaviour target, string method, object value)
        {
            if (Method(target.GetType(), method) == null) throw new MissingMethodException(target.GetType().Name, method);
            return value == null ? Send(target, method) : Send(target, method, value);
        }

        static void Fail(Exception e)
        {
            Exceptions.Add(e);
            Output("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (body != null && Step(r)) _routines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Fail(e); return false; }
            if (!more) return false;
            r.frame = FrameCount;
            // Only an AsyncOperation or a WaitForSeconds makes a routine wait longer; any other
            // yielded value, a Coroutine included, resumes it on the next frame, unlike Unity,
            // where yielding a Coroutine waits until that coroutine has finished.
            r.operation = r.body.Current as AsyncOperation;
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.until = wait != null ? Time.time + wait.seconds : float.MinValue;
            return true;
        }

        static void StepRoutines()
        {
            foreach (Routine r in _routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { _routines.Remove(r); continue; }
                if (r.frame == FrameCount || Time.time < r.until || (r.operation != null && !r.operation.isDone)) continue;
                if (!Step(r)) _routines.Remove(r);
            }
        }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
