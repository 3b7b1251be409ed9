// Host side of the stand-in engine (not a Unity type): scene start, frames, lifecycle messages, coroutines, 2D triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> later = new List<Action>();
        static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Type[] triggerArgs = { typeof(Collider2D) };
        internal static bool begun;
        internal static int frame;
        internal static double now;
        // Game time: the frames' deltaTime added up, what WaitForSeconds waits on.
        static double scaledNow;

        /// <summary>
        /// Each frame advances the clock by a fixed 1/30 s, where Unity's frame length varies.
        /// </summary>
        public static float FrameTime => 1f / 30f;

        // Every GameObject created, in creation order.
        public static IReadOnlyList<GameObject> Objects => objects;

        // Exceptions thrown by game messages, coroutines and Later callbacks (logged to stderr, then the frame goes on, as in Unity).
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            coroutines.Clear();
            later.Clear();
            touching.Clear();
            Exceptions.Clear();
            begun = false;
            frame = 0;
            now = 0;
            scaledNow = 0;
            Time.timeScale = 1;
            Input.Clear();
            AudioListener.volume = 1;
            EventSystem.current = null;
            _ = EventSystem.current; // a fresh one
            PlayerPrefs.Load();
        }

        // The scene is wired: Awake then OnEnable on every component of every active object, in creation order.
        public static void Begin()
        {
            begun = true;
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i].activeInHierarchy)
                {
                    WakeObject(objects[i]);
                }
            }
        }

        public static void Later(Action a) => later.Add(a);

        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-4;
            while (now < end)
            {
                Frame();
            }
        }

        /// <summary>
        /// Per frame: Later callbacks, Start, Update, coroutines, triggers, end-of-frame
        /// coroutines; no FixedUpdate or LateUpdate is sent, and Unity runs trigger callbacks in
        /// its physics step before Update.
        /// </summary>
        public static void Frame()
        {
            frame++;
            now += FrameTime;
            scaledNow += Time.deltaTime;
            var calls = later.ToArray();
            later.Clear();
            foreach (var a in calls)
            {
                Guard(a);
            }
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var b = behaviours[i];
                if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            for (int i = 0; i < n; i++)
            {
                var b = behaviours[i];
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            StepCoroutines(false);
            Triggers();
            StepCoroutines(true);
            Input.EndFrame();
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            else if (c is Collider2D col)
            {
                colliders.Add(col);
            }
        }

        // ---- lifecycle ----

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                SendEnable(b);
            }
        }

        static void WakeObject(GameObject go)
        {
            var list = go.components.ToArray();
            foreach (var c in list)
            {
                if (c is MonoBehaviour b && go.activeInHierarchy && (!b.awoken || !b.enableSent))
                {
                    Wake(b);
                }
            }
        }

        // go has just become active in the hierarchy: wake it and its active descendants.
        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            WakeObject(go);
            var t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                if (t.GetChild(i).gameObject.activeSelf)
                {
                    Activated(t.GetChild(i).gameObject);
                }
            }
        }

        // go has just stopped being active in the hierarchy: OnDisable and coroutines stopped, down the tree.
        internal static void Deactivated(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b, null);
                    SendDisable(b);
                }
                else if (c is Behaviour other)
                {
                    other.Deactivated();
                }
            }
            var t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                if (t.GetChild(i).gameObject.activeSelf)
                {
                    Deactivated(t.GetChild(i).gameObject);
                }
            }
        }

        internal static void SendEnable(MonoBehaviour b)
        {
            if (!b.enableSent)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        internal static void SendDisable(MonoBehaviour b)
        {
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        // Finds a message by name, private or inherited, and calls it; an exception is logged and the caller goes on.
        static void Send(MonoBehaviour b, string message, Collider2D arg = null)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
            {
                for (Type t = b.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, arg == null ? Type.EmptyTypes : triggerArgs, null);
                }
                messages[key] = m;
            }
            if (m != null)
            {
                Guard(() => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new object[] { arg }, null));
            }
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Exceptions.Add(e);
                Console.Error.WriteLine(e);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var c in coroutines)
            {
                if (c.owner == owner && (name == null || c.name == name))
                {
                    c.done = true;
                }
            }
        }

        static void Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.yieldFrame = frame;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.resumeAt = y is WaitForSeconds w ? (float)scaledNow + w.seconds : 0f;
            // Any other yielded value, such as a nested IEnumerator or a CustomYieldInstruction,
            // waits just one frame here, where Unity runs or polls it.
            c.waitFor = y as Coroutine;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            var list = coroutines.ToArray();
            foreach (var c in list)
            {
                if (c.done || c.endOfFrame != endOfFrame)
                {
                    continue;
                }
                if (!c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                else if (endOfFrame || (c.yieldFrame < frame && scaledNow >= c.resumeAt - 1e-4 && (c.waitFor == null || c.waitFor.done)))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- 2D triggers ----

        static void Triggers()
        {
            // Any two enabled, active colliders that overlap trigger, whether or not isTrigger is
            // set or a Rigidbody2D is present, unlike Unity's 2D physics, which also sends
            // collision messages.
            var live = new List<Collider2D>();
            foreach (var c in colliders)
            {
                if (c.enabled && c.gameObject.activeInHierarchy)
                {
                    c.UpdateShape();
                    live.Add(c);
                }
            }
            var current = new List<(Collider2D, Collider2D)>();
            var nowSet = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (Collider2D.Overlap(a, b) && !Related(a.transform, b.transform))
                    {
                        current.Add((a, b));
                        nowSet.Add((a, b));
                    }
                }
            }
            var before = new HashSet<(Collider2D, Collider2D)>(touching);
            var previous = touching;
            touching = current;
            // Exits are sent before enters, and OnTriggerStay2D is never sent, which Unity sends
            // for each ongoing overlap.
            foreach (var p in previous)
            {
                if (!nowSet.Contains(p))
                {
                    Notify(p.Item1, p.Item2, "OnTriggerExit2D");
                }
            }
            foreach (var p in current)
            {
                if (!before.Contains(p))
                {
                    Notify(p.Item1, p.Item2, "OnTriggerEnter2D");
                }
            }
        }

        // Colliders of one object, or of an object and its descendant, form one body: no trigger between them.
        static bool Related(Transform a, Transform b)
        {
            for (var t = a; t != null; t = t.parent)
            {
                if (t == b)
                {
                    return true;
                }
            }
            for (var t = b.parent; t != null; t = t.parent)
            {
                if (t == a)
                {
                    return true;
                }
            }
            return false;
        }

        static void Notify(Collider2D a, Collider2D b, string message)
        {
            Deliver(a.gameObject, b, message);
            Deliver(b.gameObject, a, message);
        }

        static void Deliver(GameObject go, Collider2D other, string message)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go.components.ToArray())
            {
                // Disabled scripts are skipped here, whereas Unity also sends trigger messages to
                // disabled MonoBehaviours.
                if (c is MonoBehaviour b && b.enabled && go.activeInHierarchy)
                {
                    Send(b, message, other);
                }
            }
        }
    }
}
