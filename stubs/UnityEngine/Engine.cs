// Stand-in for the Unity engine (UnityEngine): the frame loop, messages, coroutines and Time.
// Engine is not Unity API: it is the entry point for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool networkReachable = true;
        internal static Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        internal static bool releasePending;
        internal static bool mouseUp;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>
        /// Starts a new, empty scene: every scene object is destroyed at once (no messages are
        /// sent), pending destroys and coroutines are dropped, Time, network and pointer are reset.
        /// Prefabs made by bundles stay.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects())
            {
                Kill(go);
            }
            roots.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            networkReachable = true;
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            releasePending = mouseUp = false;
        }

        /// <summary>A root scene object whose components are made and filled as a scene would hold them.</summary>
        public static GameObject CreateSceneObject(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, true, null);
            foreach (Type type in components)
            {
                Builder.AddFilled(go, type);
            }
            Reconcile(go);
            return go;
        }

        public static IEnumerable<GameObject> RootObjects => roots.ToArray();

        public static void SetNetwork(bool reachable) => networkReachable = reachable;

        /// <summary>Sends OnApplicationPause(paused) to every MonoBehaviour of every active scene object.</summary>
        public static void SetApplicationPaused(bool paused)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                Send(mb, "OnApplicationPause", paused);
            }
        }

        /// <summary>Input.GetMouseButtonUp(0) is true during the next RunFrame only.</summary>
        public static void ReleasePointer() => releasePending = true;

        /// <summary>
        /// One frame: time advances; Start, then Update; waiting coroutines resume; pending
        /// destroys take effect; the pointer release is cleared.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            mouseUp = releasePending;
            releasePending = false;
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, "Start");
                }
            }
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (mb.started && Runs(mb)) Send(mb, "Update");
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (!co.done && co.frame < Time.frameCount && (co.ready is null || co.ready()))
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
            Object[] destroys = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object obj in destroys)
            {
                DestroyNow(obj);
            }
            mouseUp = false;
        }

        private static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy;

        /// <summary>The MonoBehaviours of the scene objects active in the hierarchy, in hierarchy order.</summary>
        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (go.activeInHierarchy) list.AddRange(go.GetComponents<MonoBehaviour>());
            }
            return list;
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Collect(root, list);
            }
            return list;
        }

        /// <summary>Adds the object and its descendants, parents first.</summary>
        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, list);
            }
        }

        internal static bool RemoveRef<T>(List<T> list, T item)
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
            return i >= 0;
        }

        /// <summary>
        /// Brings the behaviours of the object and its descendants in line with their active state:
        /// Awake (once) and OnEnable when active, OnDisable and stopped coroutines when not.
        /// </summary>
        internal static void Reconcile(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                Reconcile(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Reconcile(child.gameObject);
            }
        }

        internal static void Reconcile(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.awaking) return;
            if (mb.gameObject.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = mb.awaking = true;
                Send(mb, "Awake");
                mb.awaking = false;
            }
            bool on = Runs(mb);
            if (on != mb.isOn)
            {
                mb.isOn = on;
                Send(mb, on ? "OnEnable" : "OnDisable");
            }
            if (!mb.gameObject.activeInHierarchy) StopCoroutines(mb);
        }

        /// <summary>OnDisable for the enabled behaviours, then OnDestroy for the awoken ones; the objects then equal null.</summary>
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed || obj is Transform) return;
            GameObject go = obj as GameObject;
            List<GameObject> all = new List<GameObject>();
            if (!(go is null)) Collect(go, all);
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            all.ForEach(g => behaviours.AddRange(g.GetComponents<MonoBehaviour>()));
            if (obj is MonoBehaviour one) behaviours.Add(one);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.isOn) Send(mb, "OnDisable");
                mb.isOn = false;
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                StopCoroutines(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            if (obj is Component comp) RemoveRef(comp.gameObject.components, comp);
            go?.transform.Detach();
            all.ForEach(Kill);
            obj.destroyed = true;
        }

        private static void Kill(GameObject go)
        {
            go.destroyed = true;
            go.inScene = false;
            go.components.ForEach(c => c.destroyed = true);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine is null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("[Coroutine] " + owner.GetType().Name + " cannot start a coroutine: " + owner.name + " is inactive");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method = null)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner) && (method is null || co.method == method)) co.done = true;
            }
        }

        /// <summary>Runs the coroutine up to its next yield and records what it waits on.</summary>
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e, co.owner.GetType().Name + "." + RoutineName(co, top));
                    co.done = true;
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                co.frame = Time.frameCount;
                co.ready = null;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds w)
                {
                    float until = Time.time + w.seconds;
                    co.ready = () => Time.time >= until;
                }
                else if (yielded is WaitForSecondsRealtime r)
                {
                    float until = Time.realtimeSinceStartup + r.seconds;
                    co.ready = () => Time.realtimeSinceStartup >= until;
                }
                else if (yielded is Coroutine other)
                {
                    co.ready = () => other.done;
                }
                return;
            }
        }

        private static string RoutineName(Coroutine co, IEnumerator top)
        {
            string n = top.GetType().Name;
            int end = n.IndexOf('>');
            return n.StartsWith("<") && end > 0 ? n.Substring(1, end - 1) : co.method ?? n;
        }

        /// <summary>A method of that name and parameter count, of any visibility, on the class or a base.</summary>
        private static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; !(t is null) && found is null; t = t.BaseType)
            {
                found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && m.GetParameters().Length == parameters);
            }
            return methods[(type, name, parameters)] = found;
        }

        /// <summary>
        /// Calls the method of that name taking one parameter (value converted to its type with
        /// Convert.ChangeType) or none; false if the class has neither.
        /// </summary>
        internal static bool CallByName(MonoBehaviour mb, string name, object value, out object result)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            object[] args = m is null ? new object[0] : new object[1];
            if (m is null)
            {
                m = FindMethod(mb.GetType(), name, 0);
            }
            else
            {
                Type type = m.GetParameters()[0].ParameterType;
                args[0] = value is null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
            }
            result = m is null ? null : Invoke(mb, m, name, args);
            return !(m is null);
        }

        /// <summary>Sends a message if the behaviour's class has it; an exception is printed and swallowed.</summary>
        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            return m is null ? null : Invoke(mb, m, message, args);
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, string message, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e, mb.GetType().Name + "." + message);
                return null;
            }
        }

        private static void Report(Exception e, string where) => Print("[Exception] " + e.GetType().Name + ": " + e.Message + " (" + where + ")");

        /// <summary>Every line the stand-in prints goes through here, as one line.</summary>
        internal static void Print(string text) => Console.Out.WriteLine(text.Replace("\r", "").Replace('\n', ' '));
    }
}
