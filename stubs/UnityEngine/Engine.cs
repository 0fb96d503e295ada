// Stand-in for the Unity engine: the host side that runs frames, messages, coroutines,
// Instantiate and Destroy. Not Unity's code; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
        public static float fixedDeltaTime = Engine.Step;
        public static float timeScale = 1f;
    }

    public static class Engine
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<Object, float> doomed = new Dictionary<Object, float>(ReferenceEqualityComparer.Instance);
        static readonly List<(float at, GameObject target, string method)> clipEnds = new List<(float, GameObject, string)>();
        static readonly HashSet<Renderer> seen = new HashSet<Renderer>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public float wake;
            public int frame;
            public bool done;
        }

        // One frame: Start, then FixedUpdate and the physics step while time runs, Update,
        // coroutines, due Destroys, animation ends and visibility.
        public static void Frame()
        {
            frame++;
            // Every frame here lasts exactly 0.02 seconds times timeScale; in Unity deltaTime is
            // the measured length of the last frame, so it varies.
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live())
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            if (Time.deltaTime > 0)
            {
                // One FixedUpdate and one physics step of deltaTime run each frame here, none when
                // timeScale is 0; Unity instead runs zero or more steps of fixedDeltaTime per
                // frame to keep pace with time.
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.deltaTime);
            }
            Broadcast("Update");
            foreach (var r in routines.ToArray())
                if (!r.done && r.frame < frame && Time.time >= r.wake)
                    Advance(r);
            routines.RemoveAll(r => r.done);
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToArray())
            {
                doomed.Remove(d.Key);
                DestroyNow(d.Key);
            }
            foreach (var c in clipEnds.Where(c => c.at <= Time.time).ToArray())
            {
                clipEnds.Remove(c);
                if (c.target.activeInHierarchy)
                    Send(c.target, c.method, null);
            }
            foreach (var r in objects.ToArray().SelectMany(g => g.components.OfType<Renderer>()))
            {
                // Visible here means enabled and active; Unity sends OnBecameVisible and
                // OnBecameInvisible only when a camera starts or stops rendering the renderer.
                bool visible = r.enabled && r.gameObject.activeInHierarchy;
                if (visible != seen.Contains(r))
                {
                    if (visible) seen.Add(r); else seen.Remove(r);
                    Send(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Step); i > 0; i--)
                Frame();
        }

        // Clears the scene and the clock, for a fresh start in tests.
        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            clipEnds.Clear();
            seen.Clear();
            Physics2D.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Input.acceleration = Vector3.zero;
            EventSystems.EventSystem.current.pointersOverUI.Clear();
            Input.touches = new Touch[0];
            Random.Seed();
        }

        static MonoBehaviour[] Live()
        {
            return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void Broadcast(string method)
        {
            foreach (var b in Live())
                if (b.started && Runs(b))
                    Call(b, method);
        }

        // Messages by name, private methods too; an argument is converted to the parameter's type.
        static bool Call(MonoBehaviour b, string method, object arg = null)
        {
            var key = (b.GetType(), method, arg != null);
            if (!methods.TryGetValue(key, out var m))
            {
                var all = new List<MethodInfo>();
                for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == method && x.GetParameters().Length <= 1));
                methods[key] = m = all.OrderBy(x => x.GetParameters().Length == (arg != null ? 1 : 0) ? 0 : 1).FirstOrDefault();
            }
            if (m == null)
                return false;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var type = ps[0].ParameterType;
                args = new[] { arg == null || type.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
            }
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception in a script method is rethrown here and ends the frame; Unity logs
                // it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal static bool Send(GameObject g, string method, object arg)
        {
            bool any = false;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                any |= Call(b, method, arg);
            return any;
        }

        internal static void Propagate(GameObject g, bool on)
        {
            foreach (var c in g.components.ToArray())
            {
                if (on)
                    Wake(c);
                else if (c is MonoBehaviour b && b.awoken)
                {
                    if (b.enabled)
                        Call(b, "OnDisable");
                    routines.ForEach(r => r.done |= r.owner == b);
                }
            }
            foreach (var t in g.transform.children.ToArray())
                if (t.gameObject.active)
                    Propagate(t.gameObject, on);
        }

        // Awake once when first active, OnEnable at each activation; an Animator plays its entry clip.
        internal static void Wake(Component c)
        {
            if (c is Animator a)
                a.Fire("");
            if (!(c is MonoBehaviour b))
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
                Call(b, "OnEnable");
        }

        internal static void StartCoroutine(MonoBehaviour b, IEnumerator it)
        {
            var r = new Routine { owner = b, it = it };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            r.frame = frame;
            if (!r.it.MoveNext())
                r.done = true;
            else
                r.wake = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void AfterClip(GameObject g, string method)
        {
            // Every clip ends 0.5 seconds after it starts here, whatever it is; in Unity the
            // timing comes from the clip's own length.
            clipEnds.Add((Time.time + 0.5f, g, method));
        }

        internal static void Destroy(Object o, float t)
        {
            if (!o)
                return;
            float at = Time.time + t;
            if (!doomed.TryGetValue(o, out var old) || at < old)
                doomed[o] = at;
        }

        static void DestroyNow(Object o)
        {
            if (!o)
                return;
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                routines.ForEach(r => r.done |= r.owner == c);
                return;
            }
            var g = (GameObject)o;
            if (g.activeInHierarchy)
                Propagate(g, false);
            g.transform.parent = null;
            foreach (var t in g.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(x => x.destroyed = true);
                objects.Remove(t.gameObject);
            }
        }

        // Clones the whole hierarchy, points references inside it at the clone's own objects,
        // places it without parent and wakes it when active.
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = Clone(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out var m))
                            f.SetValue(c, m);
                        else if (v is Object[] a)
                        {
                            var copy = (Object[])a.Clone();
                            for (int i = 0; i < copy.Length; i++)
                                if (copy[i] != null && map.TryGetValue(copy[i], out var e))
                                    copy[i] = e;
                            f.SetValue(c, copy);
                        }
                    }
            if (root.active)
                Propagate(root, true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
            map[g] = n;
            map[g.transform] = n.transform;
            n.transform.parent = parent;
            n.transform.localPosition = g.transform.localPosition;
            n.transform.rotation = g.transform.rotation;
            n.transform.localScale = g.transform.localScale;
            foreach (var c in g.components.Where(c => !(c is Transform)))
            {
                var k = (Component)c.Copy();
                k.gameObject = n;
                n.components.Add(k);
                map[c] = k;
            }
            foreach (var t in g.transform.children)
                Clone(t.gameObject, n.transform, map);
            return n;
        }
    }
}
