// Stand-in for the Unity player loop: scenes, level loads, behaviour messages, coroutines and
// frames. The host (the example or a test) lays out each scene, runs frames and acts as the player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Lays out the named scene's objects; set by the example or a test.</summary>
        public static Action<string> layout;

        /// <summary>Exceptions thrown by the game's messages; like Unity, the frame goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static int frameCount;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool laying;
        internal static readonly object NoArgument = new object();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static string pendingLevel;
        static float fixedTime;

        /// <summary>Removes every object, kept ones included, and puts the engine's state back.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            errors.Clear();
            pendingLevel = null;
            frameCount = 0;
            fixedTime = 0;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            GUI.Reset();
            AudioSource.played.Clear();
            Physics.touching.Clear();
            LightmapSettings.lightmaps = new LightmapData[0];
        }

        /// <summary>Loads a scene at once: what Application.LoadLevel does at the end of a frame.</summary>
        public static void Load(string scene)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.keep)
                {
                    go.activeSelf = false;
                    Sync(go);
                }
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.keep)
                {
                    go.destroyed = true;
                    objects.Remove(go);
                }
            Application.loadedLevelName = scene;
            if (!Application.levels.Contains(scene)) Application.levels.Add(scene);
            Lay(() => layout(scene));
        }

        /// <summary>Runs the layout, then wakes its objects (Awake and OnEnable).</summary>
        public static void Lay(Action build)
        {
            laying = true;
            try { build(); }
            finally { laying = false; }
            foreach (GameObject go in objects.ToArray()) Sync(go);
        }

        /// <summary>Takes an object and its children out of the scene: a prefab, only copied.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject go in root.transform.Hierarchy())
            {
                go.inScene = false;
                objects.Remove(go);
            }
            return root;
        }

        internal static void RequestLoad(string scene) { pendingLevel = scene; }

        /// <summary>Runs one frame of the given real length.</summary>
        public static void Frame(float realStep = 1 / 60f)
        {
            frameCount++;
            Input.NextFrame();
            Time.realtimeSinceStartup += realStep;
            float delta = realStep * Time.timeScale;
            Time.deltaTime = delta;
            Time.time += delta;
            RunStarts();
            fixedTime += delta;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = delta;
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (c.frame < frameCount) Step(c);
            GUI.drawn.Clear();
            Broadcast("OnGUI");
            if (pendingLevel != null)
            {
                string scene = pendingLevel;
                pendingLevel = null;
                Load(scene);
            }
        }

        /// <summary>Tells every running behaviour that the application was paused or resumed.</summary>
        public static void ApplicationPause(bool pause) { Broadcast("OnApplicationPause", pause); }

        public static void ApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in Running())
                    if (!b.started && b.isOn)
                    {
                        b.started = any = true;
                        Call(b, "Start", null, false);
                    }
            }
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b && b.isOn) list.Add(b);
            return list;
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Running())
                if (b.isOn && (b.started || message.StartsWith("OnApplication")))
                    Call(b, message, args.Length == 0 ? null : args, false);
        }

        /// <summary>Brings an object's and its descendants' behaviours in line with their state:
        /// Awake once when first active, then OnEnable or OnDisable as they start or stop
        /// running. Coroutines stop with their object.</summary>
        internal static void Wake(GameObject root)
        {
            if (laying) return;
            foreach (GameObject go in root.transform.Hierarchy()) Sync(go);
        }

        static void Sync(GameObject go)
        {
            if (go.destroyed || !go.inScene || laying) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                bool live = go.activeInHierarchy;
                if (live && !b.awoken)
                {
                    b.awoken = true;
                    if (b is MonoBehaviour m) Call(m, "Awake", null, false);
                }
                bool on = go.activeInHierarchy && b.enabled && !go.destroyed;
                if (on && !b.isOn)
                {
                    b.isOn = true;
                    if (b is MonoBehaviour m) Call(m, "OnEnable", null, false);
                }
                else if (!on && b.isOn)
                {
                    b.isOn = false;
                    if (b is MonoBehaviour m) Call(m, "OnDisable", null, false);
                }
            }
            if (!go.activeInHierarchy) coroutines.RemoveAll(c => c.owner.gameObject == go);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Calls a message by name, whatever its access; one that returns IEnumerator runs
        /// as a coroutine. A method without parameters also takes a message sent with one.</summary>
        internal static void Call(MonoBehaviour b, string name, object[] args, bool loose)
        {
            int count = args == null ? 0 : args.Length;
            MethodInfo method = Find(b.GetType(), name, count);
            if (method == null && loose && count == 1)
            {
                method = Find(b.GetType(), name, 0);
                args = null;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(b, args);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string name, int count)
        {
            if (methods.TryGetValue((type, name, count), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == count) { found = m; break; }
            methods[(type, name, count)] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                errors.Add(e);
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more) coroutines.Remove(c);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
        public static float realtimeSinceStartup;
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            deltaTime = time = realtimeSinceStartup = 0;
            timeScale = 1f;
        }
    }
}
