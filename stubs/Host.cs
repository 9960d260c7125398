// Stand-in for the Unity player loop: registers scenes, builds and loads them, runs the behaviours'
// Awake, OnEnable, Start and Update, and fires Invoke calls and coroutines on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Waiting
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>(), started = new HashSet<Behaviour>();
        static readonly List<Waiting> waiting = new List<Waiting>();
        static bool building;
        internal static string pending;
        public static bool quit;
        public static int SceneIndex { get; private set; } = -1;
        public static string Scene => SceneName(SceneIndex);
        public static IEnumerable<GameObject> Objects => objects;

        public static void Register(string name, Action build) => scenes.Add((name, build));

        public static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;

        /// <summary>Drops the current scene's objects, builds the named one and wakes and starts it.</summary>
        public static void Load(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) throw new ArgumentException("no scene " + name);
            // The old objects are dropped without OnDisable or OnDestroy, which Unity sends to a
            // scene's behaviours as it unloads them.
            objects.Clear();
            awoken.Clear();
            started.Clear();
            waiting.Clear();
            pending = null;
            SceneIndex = index;
            building = true;
            scenes[index].build();
            building = false;
            Console.WriteLine("scene: " + name);
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList()) Changed(root, false);
            Starts();
        }

        /// <summary>One frame: due Starts, every Update, then due Invokes and coroutines, then a requested scene load.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Starts();
            foreach (var b in Live().Where(started.Contains).ToList())
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (var w in waiting.Where(w => w.at <= Time.time + 1e-4f).ToList())
            {
                if (!waiting.Remove(w)) continue;
                if (w.routine != null) Step(w.owner, w.routine);
                else Send(w.owner, w.method);
            }
            if (pending != null) Load(pending);
        }

        /// <summary>Starts every live behaviour that has not started, as the engine does before updates, input and physics.</summary>
        public static void Starts()
        {
            List<Behaviour> due;
            while ((due = Live().Where(b => !started.Contains(b)).ToList()).Count > 0)
                foreach (var b in due)
                    if (started.Add(b)) Send(b, "Start");
        }

        static IEnumerable<Behaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled);

        /// <summary>Runs the object's activation or deactivation after its own or a parent's state changed.</summary>
        internal static void Changed(GameObject go, bool was)
        {
            if (building || was == go.activeInHierarchy) return;
            if (!was)
            {
                Walk(go, b =>
                {
                    if (awoken.Add(b)) Send(b, "Awake");
                    if (b.enabled) Send(b, "OnEnable");
                });
                return;
            }
            Walk(go, b => { if (b.enabled) Send(b, "OnDisable"); });
            waiting.RemoveAll(w => w.routine != null && !w.owner.gameObject.activeInHierarchy);
        }

        static void Walk(GameObject go, Action<Behaviour> act)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList()) act(b);
            for (int i = 0; i < go.transform.childCount; i++)
                if (go.transform.GetChild(i).gameObject.activeSelf) Walk(go.transform.GetChild(i).gameObject, act);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            waiting.Add(new Waiting { owner = owner, method = method, at = Time.time + delay });

        internal static void StartCoroutine(MonoBehaviour owner, string method)
        {
            if (Call(owner, Method(owner, method), null) is IEnumerator routine) Step(owner, routine);
        }

        static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Report(e); return; }
            // A yielded value other than WaitForSeconds, null included, is due at once, so a
            // routine started during Update resumes later in that same frame; Unity waits for the
            // next frame.
            if (more)
                waiting.Add(new Waiting { owner = owner, routine = routine, at = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0) });
        }

        /// <summary>Calls a message method (public or private) if the behaviour has one.</summary>
        internal static void Send(Behaviour target, string message) => Call(target, Method(target, message), null);

        /// <summary>
        /// Only methods with no parameters are found, and Send drops the return value, so a Start
        /// declared as an IEnumerator runs none of its body here, while Unity runs such a Start as
        /// a coroutine.
        /// </summary>
        static MethodInfo Method(object target, string name) =>
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);

        /// <summary>Calls a script method; an exception is printed as an error line, as the engine's console does.</summary>
        public static object Call(object target, MethodInfo method, object[] args)
        {
            if (method == null) return null;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (Exception e) when (e is ArgumentException || e is TargetParameterCountException) { Report(e); }
            return null;
        }

        static void Report(Exception e)
        {
            var at = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod())
                .FirstOrDefault(m => m?.DeclaringType != null && m.DeclaringType.Assembly != typeof(object).Assembly);
            Console.WriteLine($"error: {e.GetType().Name}: {e.Message} (at {at?.DeclaringType.Name}.{at?.Name})");
        }
    }
}
