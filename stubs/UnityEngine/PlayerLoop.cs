// Stand-in for Unity's player loop (stand-in only API, used by the host and the tests): steps frames on a fixed-step clock,
// sends Start/FixedUpdate/Update, resumes coroutines, fires Invoke/InvokeRepeating, runs OnFrame (tweens), then destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static float FrameTime = 0.05f;
        internal static event Action OnFrame;
        public static bool QuitRequested { get; internal set; }

        internal static double now;
        internal static int frame;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Inv> invokes = new List<Inv>();
        internal class Inv { public MonoBehaviour mb; public string name; public double due; public float rate; }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Run(float seconds)
        {
            var end = now + seconds - 1e-6;
            while (now < end && !QuitRequested) Frame();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds = 30)
        {
            var end = now + maxSeconds - 1e-6;
            while (!done() && now < end && !QuitRequested) Frame();
            return done();
        }

        public static void Reset()
        {
            foreach (var g in objects) { g.dead = true; foreach (var c in g.comps) c.dead = true; }
            objects.Clear(); behaviours.Clear(); doomed.Clear(); routines.Clear(); invokes.Clear();
            PlayerPrefs.prefs.Clear();
            Resources.cache.Clear();
            Camera.cam = null;
            now = 0; frame = 0; Time.time = 0; Input.pressedFrame = -1;
            Application.platform = RuntimePlatform.Android;
            QuitRequested = false;
            Random.rng = new System.Random(1);
        }

        static bool Live(MonoBehaviour b) => !b.dead && b.awoken && b.enabled && b.go.activeInHierarchy;

        static void Frame()
        {
            frame++;
            // Time.time advances by exactly FrameTime each frame in this stub, so timings repeat
            // from run to run; Unity advances it by the real length of each frame.
            now += FrameTime;
            Time.time = (float)now;
            var list = behaviours.ToArray();
            foreach (var b in list) if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
            // FixedUpdate is sent once per frame here; Unity calls it once per fixedDeltaTime of
            // elapsed time, so with 0.05 s frames and a 0.02 s step it would run two or three
            // times in most frames.
            foreach (var b in list) if (b.started && Live(b)) Send(b, "FixedUpdate");
            foreach (var b in list) if (b.started && Live(b)) Send(b, "Update");
            foreach (var c in routines.ToArray())
            {
                if (c.done) continue;
                if (!Object.Alive(c.mb) || !c.mb.go.activeInHierarchy) { c.done = true; routines.Remove(c); }
                else if (c.frame < frame && Ready(c)) Resume(c);
            }
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                // As in Unity, an Invoke still fires on an inactive object; only destroying it cancels it.
                if (!Object.Alive(i.mb)) { invokes.Remove(i); continue; }
                if (i.due > now + 1e-6) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                var m = Method(i.mb.GetType(), i.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
                else Call(() => m.Invoke(i.mb, null));
            }
            Call(() => OnFrame?.Invoke());
            while (doomed.Count > 0)
            {
                var d = doomed.ToArray();
                doomed.Clear();
                foreach (var o in d) Kill(o);
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return now >= c.until - 1e-6;
                case Coroutine k: return k.done;
                // Waiting on a WWW blocks the loop for up to ten seconds until the download ends;
                // Unity never blocks and checks the request again on later frames.
                case WWW w: w.task.Wait(TimeSpan.FromSeconds(10)); return w.isDone;
                default: return true;
            }
        }

        internal static void Resume(Coroutine c)
        {
            Call(() =>
            {
                while (c.stack.Count > 0)
                {
                    var top = c.stack.Peek();
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                    if (top.Current is IEnumerator e) { c.stack.Push(e); continue; }
                    c.wait = top.Current;
                    c.frame = frame;
                    if (c.wait is WaitForSeconds w) c.until = now + w.seconds;
                    return;
                }
                c.stack.Clear();
            });
            if (c.stack.Count == 0 || c.done) { c.done = true; routines.Remove(c); }
        }

        // Exceptions from game scripts are written to the console and the loop goes on, as in Unity.
        internal static void Call(Action a)
        {
            try { a(); }
            catch (Exception e) { Console.WriteLine((e is TargetInvocationException t ? t.InnerException : e).ToString()); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal static void Send(MonoBehaviour b, string message)
        {
            var m = Method(b.GetType(), message);
            if (m != null) Call(() => { if (m.Invoke(b, null) is IEnumerator e) b.StartCoroutine(e); });
        }

        internal static void Stop(MonoBehaviour b, bool invokesToo = true)
        {
            foreach (var c in routines) if (c.mb == (object)b) c.done = true;
            routines.RemoveAll(c => c.done);
            if (invokesToo) invokes.RemoveAll(i => i.mb == (object)b);
        }

        // Runs a change of parent or active flag, then sends OnEnable/OnDisable (and a first Awake) where activeInHierarchy changed.
        internal static void Change(GameObject g, Action change)
        {
            var tree = g.Tree(true).ToList();
            var before = tree.Select(x => x.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                var on = tree[i].activeInHierarchy;
                if (on == before[i]) continue;
                foreach (var b in tree[i].comps.OfType<MonoBehaviour>().ToArray())
                    if (on) b.Activate(); else { b.Deactivate(); Stop(b, false); }
            }
        }

        internal static void Kill(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject g)
            {
                var tree = g.Tree(true).ToList();
                foreach (var x in tree) foreach (var b in x.comps.OfType<MonoBehaviour>().ToArray()) b.Deactivate();
                foreach (var x in tree) foreach (var b in x.comps.OfType<MonoBehaviour>().ToArray()) if (b.awoken) Send(b, "OnDestroy");
                g.tr.parent?.children.Remove(g.tr);
                foreach (var x in tree) { x.dead = true; foreach (var c in x.comps) { c.dead = true; if (c is MonoBehaviour b) Stop(b); } }
                objects.RemoveAll(x => x.dead);
                behaviours.RemoveAll(x => x.dead);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored in this stub; Unity refuses it too,
                // but logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour b)
                {
                    b.Deactivate();
                    if (b.awoken) Send(b, "OnDestroy");
                    Stop(b);
                    behaviours.Remove(b);
                }
                c.dead = true;
                c.go.comps.Remove(c);
            }
            else o.dead = true;
        }
    }
}
