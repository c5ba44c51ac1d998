// Stand-in for the Unity engine: the frame loop and the host's side (time steps, input, focus, assets, scenes, layers, log).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Timed { public MonoBehaviour owner; public string method; public double due; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static List<Timed> invokes = new List<Timed>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static Dictionary<int, string> layers = new Dictionary<int, string>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static Dictionary<(int, int), int> pairs = new Dictionary<(int, int), int>();
        static Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        internal static double now;
        internal static int? pendingScene;
        static int depth;
        internal static bool building => depth > 0;
        const double Eps = 1e-5;

        public static readonly List<string> Log = new List<string>();
        public static bool EchoLog;
        public static Vector3 mousePosition;
        public static int activeScene;

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            objects.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear();
            resources.Clear(); layers.Clear(); scenes.Clear(); pairs.Clear(); Log.Clear();
            Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.axes.Clear();
            PlayerPrefs.prefs.Clear();
            mousePosition = Vector3.zero;
            now = 0; Time.deltaTime = 0; Time.frameCount = 0;
            AudioListener.volume = 1;
            activeScene = 0; pendingScene = null; depth = 0;
            Seed(0);
        }

        public static void Build(Action build)
        {
            depth++;
            build();
            if (--depth > 0) return;
            foreach (Component c in objects.Where(g => g.InScene).SelectMany(g => g.comps).OrderBy(c => c.GetInstanceID()).ToList())
                if (!c.awoken && !c.destroyed && c.go.InScene) Awake(c);
        }

        public static GameObject Asset(string name) => new GameObject(name) { asset = true };

        public static void Frame(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            now += (double)(decimal)deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.awoken && Live(b)) { b.started = true; Call(b, "Start"); }
            foreach (Component c in objects.Where(g => g.InScene).SelectMany(g => g.comps).ToList())
                if (!c.destroyed && c.go.InScene && !(c is Behaviour b && !b.enabled)) c.EngineFrame(deltaTime);
            // Physics runs exactly once per Frame whatever deltaTime is, and no FixedUpdate
            // message is ever sent. Unity steps physics on a fixed timestep, zero or more times
            // per frame, and calls FixedUpdate on each step.
            PhysicsStep();
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Live(b)) Call(b, "Update");
            foreach (Timed i in invokes.ToList())
            {
                if (i.owner && i.owner.go.InScene && i.due > now + Eps) continue;
                invokes.Remove(i);
                if (i.owner && i.owner.go.InScene && !Call(i.owner, i.method))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            foreach (Coroutine r in routines.ToList())
            {
                if (r.owner && r.owner.go.InScene && (r.frame == Time.frameCount || r.due > now + Eps)) continue;
                routines.Remove(r);
                if (r.owner && r.owner.go.InScene) Step(r);
            }
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Live(b)) Call(b, "LateUpdate");
            foreach (var d in destroys.ToList())
                if (d.due <= now + Eps) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingScene is int s)
            {
                pendingScene = null;
                foreach (GameObject g in objects.ToList())
                    if (!g.asset && !g.transform.root.gameObject.keep) DestroyNow(g);
                activeScene = s;
                if (scenes.TryGetValue(s, out Action build)) Build(build);
            }
            Input.down.Clear();
            Input.up.Clear();
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            double end = now + (double)(decimal)seconds;
            while (now < end - Eps) Frame(deltaTime);
        }

        public static void SetKey(KeyCode key, bool held) => Input.Set(key, held);
        public static void Press(KeyCode key) { SetKey(key, true); Frame(); SetKey(key, false); }
        public static void SetButton(string name, bool held) => Input.Set(name, held);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetFocus(bool focus)
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.awoken && Live(b)) Call(b, "OnApplicationFocus", focus);
        }

        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject g) foreach (Transform t in g.transform.Hierarchy()) t.gameObject.asset = true;
            resources[path] = asset;
        }
        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;
        public static void NameLayer(int layer, string name) => layers[layer] = name;
        public static void Seed(int seed) => Random.rng = new System.Random(seed);

        internal static void Write(object message)
        {
            string s = message?.ToString() ?? "Null";
            Log.Add(s);
            if (EchoLog) Console.WriteLine(s);
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.InScene).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
        static bool Live(Behaviour b) => !b.destroyed && b.enabled && b.go.InScene;

        internal static void Awake(Component c)
        {
            c.awoken = true;
            if (!(c is MonoBehaviour b)) return;
            Call(b, "Awake");
            if (b.enabled && b.go.InScene) Call(b, "OnEnable");
        }

        internal static void Wake(GameObject root)
        {
            if (building || !root.InScene) return;
            foreach (Transform t in root.transform.Hierarchy())
                foreach (Component c in t.gameObject.comps.ToList())
                    if (c.destroyed || !c.go.InScene) continue;
                    else if (!c.awoken) Awake(c);
                    else if (c is MonoBehaviour b && b.enabled) Call(b, "OnEnable");
        }

        internal static void Disable(GameObject root)
        {
            if (!root.InScene) return;
            foreach (Transform t in root.transform.Hierarchy())
                if (t.gameObject.activeInHierarchy)
                    foreach (MonoBehaviour b in t.gameObject.comps.OfType<MonoBehaviour>().ToList())
                        if (b.awoken && b.enabled) Call(b, "OnDisable");
        }

        /// <summary>
        /// Destroying sends OnDisable but never OnDestroy. Unity calls OnDestroy on each awoken
        /// script of the destroyed object or component.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                Disable(g);
                foreach (Transform t in g.transform.Hierarchy())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.comps) c.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                g.transform.p?.kids.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.awoken && b.enabled && b.go.InScene) Call(b, "OnDisable");
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void Step(Coroutine r)
        {
            if (!r.routine.MoveNext()) return;
            r.frame = Time.frameCount;
            // Only WaitForSeconds delays a resume; any other yielded value, a nested IEnumerator
            // or Coroutine included, resumes the routine next frame. Unity waits for a nested
            // coroutine to finish and times WaitForEndOfFrame and WaitForFixedUpdate by their own
            // rules.
            r.due = r.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
            routines.Add(r);
        }

        static MethodInfo Lookup(Type t, string name, Func<List<MethodInfo>, MethodInfo> pick)
        {
            for (; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name).ToList();
                MethodInfo found = ms.Count > 0 ? pick(ms) : null;
                if (found != null) return found;
            }
            return null;
        }

        internal static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            Type at = args.Length == 0 ? null : args[0].GetType();
            var key = (b.GetType(), name, at);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = Lookup(b.GetType(), name, ms => ms.FirstOrDefault(x =>
                {
                    var ps = x.GetParameters();
                    return at == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(at);
                }));
            if (m == null) return false;
            if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) b.StartCoroutine(e);
            return true;
        }

        static bool Numeric(Type t) => !t.IsEnum && Type.GetTypeCode(t) >= TypeCode.SByte && Type.GetTypeCode(t) <= TypeCode.Decimal;

        internal static void Send(GameObject go, string name, bool hasValue, object value)
        {
            bool taken = false;
            if (go.InScene)
                foreach (MonoBehaviour b in go.comps.OfType<MonoBehaviour>().ToList())
                {
                    if (b.destroyed) continue;
                    MethodInfo m = Lookup(b.GetType(), name, ms => !hasValue
                        ? ms.FirstOrDefault(x => x.GetParameters().All(p => p.IsOptional))
                        : ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (x.GetParameters()[0].ParameterType.IsInstanceOfType(value)
                            || value == null && !x.GetParameters()[0].ParameterType.IsValueType))
                          ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && value != null && Numeric(value.GetType()) && Numeric(x.GetParameters()[0].ParameterType))
                          ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0));
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    object[] args = !hasValue ? ps.Select(p => p.DefaultValue).ToArray()
                        : ps.Length == 0 ? new object[0] : new[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
                    taken = true;
                    if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) b.StartCoroutine(e);
                }
            if (!taken) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void PhysicsStep()
        {
            var cs = Physics.Colliders().OrderBy(c => c.GetInstanceID()).ToList();
            var rbs = cs.Select(c => c.attachedRigidbody).ToList();
            var boxes = cs.Select(c => { c.Box(out Vector3 min, out Vector3 max); return (min, max); }).ToList();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if ((object)rbs[i] == rbs[j]) continue;
                    var (amin, amax) = boxes[i];
                    var (bmin, bmax) = boxes[j];
                    // Overlap is an inclusive min/max test on each collider's box, and layers are
                    // never checked. Unity tests the colliders' real shapes and skips layer pairs
                    // turned off in the collision matrix.
                    bool overlap = amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
                    int kind = !overlap ? 0 : a.isTrigger || b.isTrigger ? 1 : 2;
                    var key = (a.GetInstanceID(), b.GetInstanceID());
                    pairs.TryGetValue(key, out int old);
                    if (old == kind)
                    {
                        if (kind == 1) Both(a, b, "OnTriggerStay");
                        continue;
                    }
                    pairs.Remove(key);
                    if (old == 1) Both(a, b, "OnTriggerExit");
                    if (kind == 0) continue;
                    pairs[key] = kind;
                    if (kind == 1) Both(a, b, "OnTriggerEnter");
                    else
                    {
                        // Only OnCollisionEnter is sent for solid contact: a pair that stays
                        // touching gets nothing more, and one that separates is dropped silently.
                        // Unity also sends OnCollisionStay and OnCollisionExit.
                        Deliver(a, "OnCollisionEnter", new Collision { collider = b });
                        Deliver(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            var live = new HashSet<int>(cs.Select(c => c.GetInstanceID()));
            foreach (var k in pairs.Keys.ToList())
                if (!live.Contains(k.Item1) || !live.Contains(k.Item2)) pairs.Remove(k);
        }

        static void Both(Collider a, Collider b, string message)
        {
            Deliver(a, message, b);
            Deliver(b, message, a);
        }

        static void Deliver(Collider self, string message, object arg)
        {
            Rigidbody rb = self.attachedRigidbody;
            foreach (GameObject g in rb != null && rb.gameObject != self.gameObject ? new[] { self.gameObject, rb.gameObject } : new[] { self.gameObject })
                foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToList())
                    if (!b.destroyed) Call(b, message, arg);
        }
    }
}
