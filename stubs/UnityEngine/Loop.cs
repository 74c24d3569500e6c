// Stand-in for Unity's player loop: messages, Time, coroutines, Invoke, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double until;
        internal int frame;
    }

    /// <summary>The scene and the frame loop; driven through Host.</summary>
    static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> messages = new Dictionary<(Type, string, Type), MethodInfo>();
        /// <summary>Bumped whenever the set of live components may change.</summary>
        internal static int version;
        internal static bool loading;
        internal static readonly List<Exception> errors = new List<Exception>();

        internal static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); errors.Clear();
            loading = false;
            version++;
            Time.timeD = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0.02f;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
                if (m != null) return m;
            }
            throw new MissingMethodException(type.Name, name);
        }

        static MethodInfo FindMessage(Type type, string name, Type arg)
        {
            if (messages.TryGetValue((type, name, arg), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == 0
                        || arg != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(arg)));
            return messages[(type, name, arg)] = found;
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMessage(c.GetType(), name, arg?.GetType());
            if (m != null) Call(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.t.children.ToList())
                foreach (GameObject x in Tree(c.go)) yield return x;
        }

        /// <summary>Runs a change to a tree (activation, parenting) and sends Awake/OnEnable/OnDisable for what it changed.</summary>
        internal static void ChangeTree(GameObject g, Action change)
        {
            var before = new HashSet<GameObject>(Tree(g).Where(x => x.Live));
            change();
            version++;
            foreach (GameObject x in Tree(g).ToList())
            {
                bool now = x.Live;
                if (before.Contains(x) && !now) Deactivated(x);
                else if (!before.Contains(x) && now) Activated(x);
            }
        }

        internal static void Arrive(GameObject root)
        {
            version++;
            foreach (GameObject x in Tree(root).ToList()) if (x.Live) Activated(x);
        }

        static void Activated(GameObject g)
        {
            if (loading) return;
            foreach (Behaviour b in g.comps.OfType<Behaviour>().ToList())
            {
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (b.on && g.Live && !b.destroyed) Send(b, "OnEnable");
            }
        }

        static void Deactivated(GameObject g)
        {
            foreach (Behaviour b in g.comps.OfType<Behaviour>().ToList())
            {
                if (b.on && b.awoken) Send(b, "OnDisable");
                coroutines.RemoveAll(c => c.owner == b);
            }
        }

        internal static void Added(Component c)
        {
            version++;
            if (c is Behaviour b && c.go.Live && !loading)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.on && c.go.Live) Send(b, "OnEnable");
            }
        }

        internal static void EndLoad()
        {
            loading = false;
            foreach (GameObject g in objects.ToList())
                if (g.Live)
                    foreach (Behaviour b in g.comps.OfType<Behaviour>().ToList())
                        if (!b.awoken)
                        {
                            b.awoken = true;
                            Send(b, "Awake");
                            if (b.on && g.Live) Send(b, "OnEnable");
                        }
        }

        internal static void ChangeEnabled(Behaviour b, bool value)
        {
            b.on = value;
            version++;
            if (b.go.Live && b.awoken && !loading) Send(b, value ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj != null && !obj.destroyed) doomed.Add((obj, Time.timeD + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (GameObject x in Tree(g).Reverse().ToList())
                {
                    if (x.Live) Deactivated(x);
                    foreach (Behaviour b in x.comps.OfType<Behaviour>().Where(b => b.awoken)) Send(b, "OnDestroy");
                    foreach (Component c in x.comps) c.destroyed = true;
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.t.p?.children.Remove(g.t);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.on && c.go.Live) Send(b, "OnDisable");
                    coroutines.RemoveAll(x => x.owner == b);
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
            version++;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.until = 0;
            co.frame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; co.stack.Clear(); }
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                object y = e.Current;
                // Any other yielded object, including a Coroutine, only waits one frame here,
                // unlike Unity, which waits for that coroutine to finish or the instruction to
                // complete.
                if (y is WaitForSeconds w) co.until = Time.timeD + w.seconds;
                else if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                return;
            }
            coroutines.Remove(co);
        }

        static bool Alive(Behaviour b) => !b.destroyed && b.go.Live;

        static IEnumerable<Behaviour> Running()
        {
            foreach (GameObject g in objects.ToList())
                if (g.Live)
                    foreach (Component c in g.comps.ToList())
                        if (c is Behaviour b && b.on && b.awoken) yield return b;
        }

        static void Phase(string message)
        {
            foreach (Behaviour b in Running().ToList())
                if (b.started && b.on && Alive(b)) Send(b, message);
        }

        /// <summary>One frame of 0.02 s.</summary>
        internal static void Frame()
        {
            // Every frame lasts exactly 0.02 s times timeScale and FixedUpdate runs exactly once
            // per frame, unlike Unity, where frame times vary and FixedUpdate can run zero or
            // several times in a frame.
            Time.frameCount++;
            Time.unscaledDeltaTime = 0.02f;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.timeD += Time.deltaTime;
            Input.BeginFrame();
            foreach (Behaviour b in Running().ToList())
                if (!b.started && b.on && Alive(b)) { b.started = true; Send(b, "Start"); }
            Phase("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            Phase("Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.owner.destroyed) { coroutines.Remove(co); continue; }
                // Like Unity, a coroutine that yielded in this frame resumes in a later one.
                if (co.frame == Time.frameCount || co.until > Time.timeD + 1e-6) continue;
                Advance(co);
            }
            foreach (var i in invokes.ToList())
            {
                if (i.at > Time.timeD + 1e-6 || !invokes.Remove(i) || i.owner.destroyed) continue;
                // A missing method throws MissingMethodException out of the frame, whereas Unity
                // only logs an error that the method couldn't be called.
                Call(i.owner, FindMethod(i.owner.GetType(), i.method), null);
            }
            Phase("LateUpdate");
            foreach (var d in doomed.ToList())
                if (d.at <= Time.timeD + 1e-6) { doomed.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
        }
    }
}
