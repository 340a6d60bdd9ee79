// Plain stand-in of the Unity engine: the player loop. It keeps the scene, sends the Unity messages by
// name in Unity's order, runs coroutines, invokes and delayed destroys on simulated time, and loads the
// scenes and prefabs that the host registers. Host is the host's side: Step, the two registers and Build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Step runs one frame: it calls Start on running behaviours that have not started, runs as
    /// many FixedUpdate and physics steps as the scaled time has built up, then sends Update and
    /// ticks the other behaviours. After that it fires due invokes, resumes coroutines around
    /// LateUpdate, and ends with the due destroys and any exception saved for ThrowExceptions.
    /// Awake, OnEnable and OnDisable come from Refresh whenever a component, an active state or an
    /// enabled flag changes, except inside Build, whose outermost end refreshes every object.
    /// Messages are found by name through reflection, cached per type and name, and coroutines keep
    /// a stack so a yielded enumerator runs nested.
    /// </summary>
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly HashSet<Component> enabledNow = new HashSet<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object target, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static int buildDepth;
        static float fixedAccumulator;

        internal static int loadedLevel = -1;
        internal static string loadedLevelName = "";

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
        }

        /// <summary>Registers a scene builder under its name; its index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
                sceneOrder.Add(name);
            scenes[name] = build;
        }

        /// <summary>Registers a prefab for Resources.Load: the object leaves the scene and runs nothing.</summary>
        public static void RegisterPrefab(string path, Object prefab)
        {
            GameObject go = prefab as GameObject ?? (prefab as Component)?.gameObject;
            MarkAsset(go);
            prefabs[path] = prefab;
        }

        /// <summary>Runs a builder with Awake and OnEnable held back until it ends, as a scene load does.</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try
            {
                build();
            }
            finally
            {
                buildDepth--;
            }
            if (buildDepth == 0)
                foreach (GameObject go in objects.ToArray())
                    RefreshObject(go);
        }

        /// <summary>Destroys everything, and forgets the registers and the clock: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray().Reverse())
                if (go.transform.parent == null)
                    DestroyNow(go);
            failure = null;
            objects.Clear();
            snapshot = null;
            awoken.Clear();
            enabledNow.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            sceneOrder.Clear();
            prefabs.Clear();
            loadedLevel = -1;
            loadedLevelName = "";
            fixedAccumulator = 0;
            Time.time = Time.fixedTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.Reset();
            Physics.Reset();
        }

        /// <summary>Runs one frame of dt seconds of real time (scaled by Time.timeScale).</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            float scaled = dt * Time.timeScale;
            Time.time += scaled;

            foreach (MonoBehaviour b in Enabled<MonoBehaviour>())
                if (!b.started && IsRunning(b) && !DestroyedThisFrame(b))
                {
                    b.started = true;
                    if (Call(b, "Start", null) is IEnumerator routine)
                        StartCoroutine(b, routine, null);
                }

            fixedAccumulator += scaled;
            // The accumulator has no cap, so a long dt runs every fixed step it covers, whereas
            // Unity limits one frame's catch-up with Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }

            Time.deltaTime = scaled;
            SendAll("Update");
            foreach (Behaviour b in Enabled<Behaviour>())
                if (!(b is MonoBehaviour))
                    b.Tick(scaled);

            foreach (Invocation inv in invokes.ToArray())
            {
                if (!inv.owner || inv.at > Time.time || !invokes.Contains(inv))
                    continue;
                if (inv.repeat > 0)
                    inv.at += inv.repeat;
                else
                    invokes.Remove(inv);
                Call(inv.owner, inv.method, null);
            }
            invokes.RemoveAll(i => !i.owner);

            RunCoroutines(false);
            SendAll("LateUpdate");
            RunCoroutines(true);

            foreach (var entry in destroyQueue.ToArray())
                if (entry.at <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.target);
                }
            ThrowFailure();
        }

        // ---- scene and prefab registers -------------------------------------------------------

        internal static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            // The old objects go and the new scene is built within this call, whereas Unity's
            // LoadLevel completes the load in the next frame.
            foreach (GameObject go in objects.ToArray().Reverse())
                if (go && go.transform.parent == null && !go.keepOnLoad)
                    DestroyNow(go);
            loadedLevel = sceneOrder.IndexOf(name);
            loadedLevelName = name;
            Build(build);
            SendAll("OnLevelWasLoaded", loadedLevel);
        }

        internal static void LoadScene(int index)
        {
            if (index >= 0 && index < sceneOrder.Count)
                LoadScene(sceneOrder[index]);
        }

        internal static Object LoadPrefab(string path) => prefabs.TryGetValue(path, out Object o) ? o : null;

        // ---- objects ---------------------------------------------------------------------------

        static GameObject[] snapshot;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            snapshot = null;
        }

        /// <summary>The scene's objects in the order they were made (a snapshot, safe to change the scene while reading).</summary>
        internal static GameObject[] SceneObjects()
        {
            if (snapshot == null)
                snapshot = objects.ToArray();
            return snapshot;
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            snapshot = null;
            foreach (Transform child in go.transform.children)
                MarkAsset(child.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (buildDepth == 0)
                Refresh(c);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!nowActive)
                foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
                    coroutines.RemoveAll(c => c.owner == b);
            if (buildDepth == 0)
                RefreshObject(go);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (buildDepth == 0)
                Refresh(b);
        }

        static void RefreshObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Refresh(c);
            foreach (Transform child in go.transform.children.ToArray())
                RefreshObject(child.gameObject);
        }

        static void Refresh(Component c)
        {
            GameObject go = c.gameObject;
            if (!c.Alive || go.isAsset || !go.Alive || !(c is MonoBehaviour || c is Behaviour))
                return;
            bool active = go.activeInHierarchy;
            if (active && awoken.Add(c))
                Call(c, "Awake", null);
            bool shouldEnable = active && c.Alive && ((Behaviour)c).enabled;
            if (shouldEnable && enabledNow.Add(c))
                Call(c, "OnEnable", null);
            else if (!shouldEnable && enabledNow.Remove(c))
                Call(c, "OnDisable", null);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add((obj, Time.time + Math.Max(t, 0)));
        }

        /// <summary>True when a Destroy without delay waits for the behaviour, its object or a parent: such a behaviour gets no Start.</summary>
        static bool DestroyedThisFrame(MonoBehaviour b)
        {
            foreach (var entry in destroyQueue)
            {
                if (entry.at > Time.time)
                    continue;
                for (Transform t = b.transform; t != null; t = t.parent)
                    if (entry.target == b || entry.target == t.gameObject)
                        return true;
            }
            return false;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
                snapshot = null;
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (enabledNow.Remove(c))
                Call(c, "OnDisable", null);
            if (awoken.Remove(c))
                Call(c, "OnDestroy", null);
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                coroutines.RemoveAll(co => co.owner == b);
                invokes.RemoveAll(i => i.owner == b);
            }
            Physics.Forget(c);
        }

        // ---- messages --------------------------------------------------------------------------

        static bool IsRunning(Behaviour b) => b.Alive && b.enabled && b.gameObject.activeInHierarchy && enabledNow.Contains(b);

        /// <summary>The live components of the type on active objects, behaviours only while enabled, as a list.</summary>
        internal static List<T> Enabled<T>() where T : Component
        {
            // Messages therefore go in the order objects were made and components were added,
            // whereas Unity sets no such order between scripts unless the script execution order
            // gives one.
            List<T> list = new List<T>();
            foreach (GameObject go in SceneObjects())
                if (go.Alive && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && c.Alive && (!(c is Behaviour b) || b.enabled))
                            list.Add(t);
            return list;
        }

        static void SendAll(string message, object arg = null)
        {
            foreach (MonoBehaviour b in Enabled<MonoBehaviour>())
                if (b.started && IsRunning(b))
                    Call(b, message, arg);
        }

        internal static MethodInfo[] FindMethods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found))
                return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && list.Count == 0; t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length));
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>An argument for the method's one parameter, converted as a message's value can be; false when it cannot.</summary>
        static bool TryArgument(Type type, object arg, out object value)
        {
            value = arg;
            if (arg is AnimationEvent ev && type != typeof(AnimationEvent))
                value = type == typeof(int) ? ev.intParameter : type == typeof(float) ? ev.floatParameter : (object)ev.stringParameter;
            if (value == null)
            {
                value = type.IsValueType ? Activator.CreateInstance(type) : null;
                return true;
            }
            if (type.IsInstanceOfType(value))
                return true;
            try
            {
                if (type.IsEnum)
                    value = Enum.Parse(type, value.ToString(), true);
                else
                    value = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Calls a message method by name, with its one argument when it takes one.</summary>
        internal static object Call(Component target, string name, object arg)
        {
            MethodInfo m = null;
            object value = null;
            foreach (MethodInfo candidate in FindMethods(target.GetType(), name))
            {
                ParameterInfo[] ps = candidate.GetParameters();
                if (ps.Length == 0 && arg != null && FindMethods(target.GetType(), name).Length > 1)
                    continue;
                if (ps.Length == 0 || TryArgument(ps[0].ParameterType, arg, out value))
                {
                    m = candidate;
                    break;
                }
            }
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + " in " + target.GetType().Name + "." + name + FirstGameFrame(inner));
                Failed(inner);
                return null;
            }
        }

        /// <summary>
        /// Unity logs an exception of a script and goes on; tests set this to have the first one of a frame
        /// thrown once the frame is over.
        /// </summary>
        public static bool ThrowExceptions;
        static System.Runtime.ExceptionServices.ExceptionDispatchInfo failure;

        static void Failed(Exception e)
        {
            if (ThrowExceptions && failure == null)
                failure = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e);
        }

        /// <summary>Throws the exception a script raised during the frame, where ThrowExceptions asks for it.</summary>
        static void ThrowFailure()
        {
            var pending = failure;
            failure = null;
            pending?.Throw();
        }

        static string FirstGameFrame(Exception e)
        {
            string trace = e.StackTrace ?? "";
            string line = trace.Split('\n').FirstOrDefault(l => l.Contains(".cs:line")) ?? "";
            return line.Length > 0 ? " (" + line.Trim() + ")" : "";
        }

        // ---- invokes ---------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == owner && i.method == method);
        }

        // ---- coroutines ------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                co.done = true;
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && which(c)).ToArray())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !co.owner || !coroutines.Contains(co))
                    continue;
                object w = co.waiting;
                bool ready;
                if (endOfFrame)
                    ready = w is WaitForEndOfFrame;
                else if (w is WaitForSeconds)
                    ready = Time.time >= co.resumeAt - 1e-5f;
                else if (w is Coroutine other)
                    ready = other.done;
                else
                    ready = !(w is WaitForEndOfFrame);
                if (ready)
                    Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + co.owner.GetType().Name + FirstGameFrame(e));
                    Failed(e);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!co.owner || co.done)
                    break;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waiting = current;
                if (current is WaitForSeconds wait)
                    co.resumeAt = Time.time + wait.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }
    }
}
