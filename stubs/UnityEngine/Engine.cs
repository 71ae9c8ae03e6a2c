// Stands in for the engine's runtime: the object world, the player loop, scene loading and the serialized-reference
// fill that replaces scene files. Host API, used by the start program and tests:
//   Engine.AddScene(buildIndex, name, build)  registers the builder that creates a scene's roots (SceneManager asks it);
//                                             what it creates comes to life together once it returns, as a loaded scene
//                                             does: serialized references, Awake/OnEnable, sceneLoaded, Start next frame;
//   Engine.Step(deltaTime)                    runs one frame: posted actions, Start, FixedUpdate (fixed step), Update,
//                                             InvokeRepeating, coroutines, LateUpdate, OnGUI, WaitForEndOfFrame, deferred Destroy;
//   Engine.Run(until)                         runs frames in real time until Application.Quit goes through or until();
//   Engine.Post(action)                       queues an action from any thread to run on the loop at the next frame
//                                             (web requests and other stand-ins complete through it);
//   Engine.AddPrefab(path, build)             registers what Resources.Load gives for a prefab path: build fills the
//                                             blank prefab (its components and children, all assets);
//   Engine.NewPrefab(name, build)             a prefab filled so, for an inspector field that holds one;
//   Engine.Setting(key)                       a setting: environment variable ENGINE_<KEY>, else "key=value" in
//                                             engine.ini beside the program.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // A loaded scene.
        internal sealed class SceneData
        {
            internal int handle;
            internal string name;
            internal int buildIndex;
            internal bool isLoaded;
        }

        // A scheduled InvokeRepeating.
        sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at;
            internal float rate;
            internal bool cancelled;
        }

        // Per-component frame messages bound once.
        internal sealed class Messages
        {
            internal Action Update;
            internal Action LateUpdate;
            internal Action FixedUpdate;
            internal Action OnGUI;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> builds = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, Action<GameObject>> prefabBuilds = new Dictionary<string, Action<GameObject>>();
        static bool buildingPrefab;
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static Dictionary<string, string> settings;
        internal static SceneData activeScene;
        static SceneData keptScene;
        static SceneData building;
        static List<Component> buildList;
        static int nextHandle = 1;
        static int fillDepth;
        static float fixedAccumulator;
        internal static bool quitting;
        static System.Threading.Thread loopThread;

        // True on the thread that runs the frames (any thread before the first frame).
        internal static bool OnLoopThread
        {
            get { return loopThread == null || loopThread == System.Threading.Thread.CurrentThread; }
        }

        public static void AddScene(int buildIndex, string name, Action build)
        {
            builds[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        public static void AddPrefab(string path, Action<GameObject> build)
        {
            prefabBuilds[path] = build;
        }

        // A prefab (an asset: not in a scene, not awake) named so and filled by build; Instantiate brings copies to life.
        public static GameObject NewPrefab(string name, Action<GameObject> build)
        {
            GameObject prefab = new GameObject(name, new[] { typeof(RectTransform) }, true);
            Fill(prefab, build);
            return prefab;
        }

        // Fills a blank prefab by its registered build. False when none is registered.
        internal static bool BuildPrefab(string path, GameObject prefab)
        {
            Action<GameObject> build;
            if (!prefabBuilds.TryGetValue(path, out build))
            {
                return false;
            }
            Fill(prefab, build);
            return true;
        }

        // Runs a prefab's build; objects made meanwhile are assets too.
        static void Fill(GameObject prefab, Action<GameObject> build)
        {
            buildingPrefab = true;
            try
            {
                build(prefab);
            }
            finally
            {
                buildingPrefab = false;
            }
        }

        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        public static string Setting(string key)
        {
            string env = Environment.GetEnvironmentVariable("ENGINE_" + key.ToUpperInvariant());
            if (!string.IsNullOrEmpty(env))
            {
                return env;
            }
            if (settings == null)
            {
                settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "engine.ini");
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0 && !line.TrimStart().StartsWith("#"))
                        {
                            settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                        }
                    }
                }
            }
            string value;
            return settings.TryGetValue(key, out value) ? value : null;
        }

        public static void Run(Func<bool> until = null)
        {
            Stopwatch clock = Stopwatch.StartNew();
            double last = -1d / 60d;
            while (!quitting && (until == null || !until()))
            {
                double now = clock.Elapsed.TotalSeconds;
                float dt = Math.Max(0.0001f, Math.Min((float)(now - last), Time.maximumDeltaTime));
                Time.realtime += now - last - dt;
                last = now;
                Step(dt);
                // With targetFrameRate at zero or below, frames are paced at 60 a second here. A
                // Unity standalone player then runs as fast as it can unless vSync limits it.
                double frame = 1d / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
                double rest = frame - (clock.Elapsed.TotalSeconds - now);
                if (rest > 0)
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(rest));
                }
            }
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            loopThread = System.Threading.Thread.CurrentThread;
            Time.frameCount++;
            Time.frameDeltaTime = deltaTime;
            Time.time += deltaTime;
            Time.realtime += deltaTime;
            int count = posted.Count;
            Action action;
            for (int i = 0; i < count && posted.TryDequeue(out action); i++)
            {
                Guard(action);
            }
            RunStarts();
            fixedAccumulator += Time.frameDeltaTime;
            // No more than ten fixed steps run per frame, and the leftover is then cut to one
            // step, so time is dropped. Unity bounds catch-up only through Time.maximumDeltaTime,
            // so a 0.3 s frame with a 0.02 s fixed step gives 15 FixedUpdate rounds there and 10
            // here.
            for (int steps = 0; fixedAccumulator >= Time.fixedDeltaTime && steps < 10; steps++)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                ForEachStarted(m => m.FixedUpdate);
                Time.inFixedStep = false;
            }
            fixedAccumulator = Math.Min(fixedAccumulator, Time.fixedDeltaTime);
            ForEachStarted(m => m.Update);
            RunInvokes();
            ResumeCoroutines(0);
            ForEachStarted(m => m.LateUpdate);
            // OnGUI runs once a frame here. Unity calls it at least twice a frame, for the Layout
            // and Repaint events, and again for each input event.
            ForEachStarted(m => m.OnGUI);
            ResumeCoroutines(1);
            RunDestroys();
            Input.EndFrame();
            Application.HandleQuit();
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- object world ----

        internal static void Register(GameObject go)
        {
            go.isAsset |= buildingPrefab;
            if (!go.isAsset)
            {
                go.sceneData = building ?? ActiveOrUntitled();
                objects.Add(go);
            }
        }

        static SceneData ActiveOrUntitled()
        {
            if (activeScene == null)
            {
                activeScene = new SceneData { handle = nextHandle++, name = "", buildIndex = -1, isLoaded = true };
                scenes.Add(activeScene);
            }
            return activeScene;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            if (objects.Count > 64 && objects.Count(o => o.isDestroyed) > objects.Count / 2)
            {
                objects.RemoveAll(o => o.isDestroyed);
            }
            return objects.Where(o => !o.isDestroyed).ToArray();
        }

        internal static int RootIndex(GameObject go)
        {
            return LiveObjects().Where(o => o.sceneData == go.sceneData && o.transform.parentTransform == null).ToList().IndexOf(go);
        }

        internal static GameObject FindGameObject(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != parts[0] || (rooted && go.transform.parentTransform != null))
                {
                    continue;
                }
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null && t.owner.activeInHierarchy)
                {
                    return t.owner;
                }
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            IEnumerable<GameObject> live = LiveObjects().Where(g => includeInactive || g.activeInHierarchy);
            if (type == typeof(GameObject))
            {
                return live.Cast<Object>().ToList();
            }
            return live.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.isDestroyed).Cast<Object>().ToList();
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform.GetType() == type ? go.transform : ReplaceTransform(go, type);
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && go.GetComponent(t) == null)
                    {
                        AddComponent(go, t);
                    }
                }
            }
            if (type.IsAbstract)
            {
                Debug.LogError("Cannot add component of abstract type " + type.Name);
                return null;
            }
            Component c = NewComponent(go, type);
            if (!go.isAsset)
            {
                Attach(new List<Component> { c });
            }
            return c;
        }

        static Component NewComponent(GameObject go, Type type)
        {
            Component c;
            Component.pendingOwner = go;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            finally
            {
                Component.pendingOwner = null;
            }
            c.owner = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            return c;
        }

        // Adding a RectTransform replaces the Transform, keeping its place and values.
        static Component ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.transform;
            Component.pendingOwner = go;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            Component.pendingOwner = null;
            t.localPos = old.localPos;
            t.localRot = old.localRot;
            t.localScl = old.localScl;
            t.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = t;
            }
            t.children.AddRange(old.children);
            foreach (Transform c in t.children)
            {
                c.parentTransform = t;
            }
            go.components[0] = t;
            go.transformComponent = t;
            old.isDestroyed = true;
            return t;
        }

        // Brings new components to life: serialized references, then Awake/OnEnable; held back while a scene builds.
        static void Attach(List<Component> list)
        {
            if (buildList != null)
            {
                buildList.AddRange(list);
                return;
            }
            foreach (Component c in list)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.attached = true;
                }
            }
            foreach (Component c in list)
            {
                if (!c.isDestroyed)
                {
                    FillReferences(c);
                }
            }
            foreach (Component c in list)
            {
                if (c is MonoBehaviour mb)
                {
                    Refresh(mb);
                }
            }
        }

        // Runs Awake when the object is first active, and OnEnable/OnDisable as enabled-and-active changes.
        internal static void Refresh(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.attached || mb.isDestroyed || mb.owner == null || mb.owner.isAsset)
            {
                return;
            }
            bool active = mb.owner.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                pendingStart.Add(mb);
                CallMessage(mb, "Awake");
                if (mb.isDestroyed)
                {
                    return;
                }
                active = mb.owner.activeInHierarchy;
            }
            bool want = active && mb.isEnabled && mb.awoken;
            if (want && !mb.enableNotified)
            {
                mb.enableNotified = true;
                CallMessage(mb, "OnEnable");
            }
            else if (!want && mb.enableNotified)
            {
                mb.enableNotified = false;
                CallMessage(mb, "OnDisable");
            }
            if (!active)
            {
                StopCoroutines(mb, c => true);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Behaviour b in Subtree(go).SelectMany(g => g.components.OfType<Behaviour>()).ToArray())
            {
                Refresh(b);
            }
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                list.AddRange(list[i].transform.children.Select(t => t.owner));
            }
            return list;
        }

        internal static void Reparented(GameObject go)
        {
            Transform p = go.transform.parentTransform;
            if (p != null && !go.isAsset)
            {
                foreach (GameObject g in Subtree(go))
                {
                    g.sceneData = p.owner.sceneData;
                }
            }
            RefreshTree(go);
        }

        internal static void KeepAcrossLoads(GameObject go)
        {
            if (go.transform.parentTransform != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (keptScene == null)
            {
                keptScene = new SceneData { handle = nextHandle++, name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };
            }
            foreach (GameObject g in Subtree(go))
            {
                g.sceneData = keptScene;
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due)
            {
                if (p.Key)
                {
                    DestroyNow(p.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.dying)
                {
                    return;
                }
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                {
                    g.dying = true;
                }
                foreach (MonoBehaviour mb in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
                {
                    if (mb.enableNotified)
                    {
                        mb.enableNotified = false;
                        CallMessage(mb, "OnDisable");
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken)
                        {
                            CallMessage(mb, "OnDestroy");
                        }
                        c.isDestroyed = true;
                    }
                    g.isDestroyed = true;
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (comp is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (comp != null)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.enableNotified)
                    {
                        mb.enableNotified = false;
                        CallMessage(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        CallMessage(mb, "OnDestroy");
                    }
                }
                comp.isDestroyed = true;
                comp.owner?.components.Remove(comp);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, object arg, bool withArg)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + withArg;
            MethodInfo found;
            if (!methodCache.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0) && !m.IsGenericMethodDefinition);
                }
                methodCache[key] = found;
            }
            if (found != null && withArg && arg != null && !found.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
            {
                return null;
            }
            return found;
        }

        static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, null, false);
            if (m != null)
            {
                object result = Invoke(m, mb, null);
                if (result is IEnumerator routine && !mb.isDestroyed)
                {
                    StartCoroutine(mb, routine, name);
                }
            }
        }

        // Calls a method by name with no argument or one; used by InvokeRepeating and StartCoroutine(string).
        internal static object CallMethod(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            MethodInfo m = (withArg ? FindMethod(mb.GetType(), name, arg, true) : null) ?? FindMethod(mb.GetType(), name, null, false);
            if (m == null)
            {
                Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " that does not exist.");
                return null;
            }
            return Invoke(m, mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        // Calls a method by name (with the argument, or with none) on every script of the given objects.
        internal static void SendMessage(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in targets.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                MethodInfo m = FindMethod(mb.GetType(), name, arg, true) ?? FindMethod(mb.GetType(), name, null, false);
                if (m != null && !mb.isDestroyed)
                {
                    received = true;
                    Invoke(m, mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static void SendToAll(string name, object arg)
        {
            SendMessage(LiveObjects().Where(g => g.activeInHierarchy), name, arg, SendMessageOptions.DontRequireReceiver);
        }

        static Action Bind(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, null, false);
            if (m == null)
            {
                return null;
            }
            if (m.ReturnType == typeof(void))
            {
                return (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
            }
            // A frame message that returns a value is called and its result dropped, so an
            // IEnumerator Update runs none of its body. Unity instead reports that Update cannot
            // be a coroutine.
            return () => m.Invoke(mb, null);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8 && pendingStart.Count > 0; pass++)
            {
                MonoBehaviour[] ready = pendingStart.Where(b => b.isDestroyed || (b.isEnabled && b.owner.activeInHierarchy)).ToArray();
                if (ready.Length == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in ready)
                {
                    if (!mb.isDestroyed && !(mb.isEnabled && mb.owner.activeInHierarchy))
                    {
                        // Turned off by an earlier Start of this pass: starts once it is on again.
                        continue;
                    }
                    pendingStart.Remove(mb);
                    if (!mb.isDestroyed && !mb.started)
                    {
                        mb.started = true;
                        CallMessage(mb, "Start");
                    }
                }
            }
        }

        static void ForEachStarted(Func<Messages, Action> pick)
        {
            behaviours.RemoveAll(b => b.isDestroyed);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || mb.isDestroyed || !mb.isEnabled || !mb.owner.activeInHierarchy)
                {
                    continue;
                }
                if (mb.messages == null)
                {
                    mb.messages = new Messages { Update = Bind(mb, "Update"), LateUpdate = Bind(mb, "LateUpdate"), FixedUpdate = Bind(mb, "FixedUpdate"), OnGUI = Bind(mb, "OnGUI") };
                }
                Action a = pick(mb.messages);
                if (a != null)
                {
                    try
                    {
                        a();
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: routine is null.");
                return null;
            }
            if (mb.owner == null || !mb.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(mb, routine, methodName);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Steps a coroutine until it yields something to wait for; nested enumerators run in place.
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0 || co.owner.isDestroyed)
                {
                    co.done = true;
                    break;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    break;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other && other.done)
                {
                    continue;
                }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                if (y is WaitForSeconds ws)
                {
                    co.resumeAt = Time.time + ws.seconds;
                }
                return;
            }
            coroutines.Remove(co);
        }

        // phase 0: after Update; 1: end of frame.
        static void ResumeCoroutines(int phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.isDestroyed || !co.owner.owner.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                object w = co.wait;
                bool ready;
                if (w is WaitForEndOfFrame)
                {
                    ready = phase == 1;
                }
                else if (phase != 0 || co.waitFrame >= Time.frameCount)
                {
                    ready = false;
                }
                else if (w is WaitForSeconds)
                {
                    ready = Time.time >= co.resumeAt;
                }
                else if (w is AsyncOperation op)
                {
                    ready = op.isDone;
                }
                else if (w is Coroutine other)
                {
                    ready = other.done;
                }
                else
                {
                    // A value of no type tested above, such as null, resumes after the next
                    // frame's Update. Unity resumes a yielded WaitForFixedUpdate after the next
                    // fixed step, which this branch does not do.
                    ready = true;
                }
                if (ready)
                {
                    co.wait = null;
                    Advance(co);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)mb && match(c)).ToArray())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = mb, method = method, at = Time.time + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.owner.isDestroyed)
                {
                    e.cancelled = true;
                }
                if (e.cancelled || Time.time < e.at || !e.owner.owner.activeInHierarchy)
                {
                    continue;
                }
                if (e.rate > 0f)
                {
                    e.at += e.rate;
                }
                else
                {
                    e.cancelled = true;
                }
                CallMethod(e.owner, e.method, null, false);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyNode(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var p in pairs)
            {
                CopyFields(p.Key, p.Value, map, 0);
            }
            Transform t = root.transform;
            Transform s = source.transform;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
                foreach (GameObject g in Subtree(root))
                {
                    g.sceneData = parent.owner.sceneData;
                }
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent == null || worldSpace)
            {
                t.position = s.position;
                t.rotation = s.rotation;
            }
            Attach(pairs.Select(p => p.Value).ToList());
            return (Object)map[original];
        }

        static GameObject CopyNode(GameObject s, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject d = new GameObject(s.name);
            d.tag = s.tag;
            d.layer = s.layer;
            d.activeField = s.activeSelf;
            map[s] = d;
            if (d.transform.GetType() != s.transform.GetType())
            {
                ReplaceTransform(d, s.transform.GetType());
            }
            map[s.transform] = d.transform;
            pairs.Add(new KeyValuePair<Component, Component>(s.transform, d.transform));
            foreach (Component c in s.components.Skip(1).Where(c => !c.isDestroyed).ToArray())
            {
                Component copy = NewComponent(d, c.GetType());
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in s.transform.children.ToArray())
            {
                GameObject dc = CopyNode(child.owner, map, pairs);
                dc.transform.parentTransform = d.transform;
                d.transform.children.Add(dc.transform);
            }
            return d;
        }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Engine).Assembly;
        }

        // Fields the engine keeps for a type: every field of the engine's own types, the serialized ones of others.
        static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] result;
            if (!fieldCache.TryGetValue(type, out result))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (t == typeof(MonoBehaviour) || (t == typeof(Transform) && (f.Name == "parentTransform" || f.Name == "children")))
                        {
                            continue;
                        }
                        if (IsEngineType(t) || IsSerialized(f))
                        {
                            list.Add(f);
                        }
                    }
                }
                result = list.ToArray();
                fieldCache[type] = result;
            }
            return result;
        }

        static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
            {
                object value = CopyValue(f.GetValue(from), map, depth, IsEngineType(f.DeclaringType));
                if (value != Skip)
                {
                    f.SetValue(to, value);
                }
            }
        }

        static readonly object Skip = new object();

        // A field value in the copy: references into the copied hierarchy go to their copies; arrays, lists and
        // [Serializable] classes (any class of the engine's own) are copied; delegates and what the engine would
        // not serialize are left as the new object's constructor made them (Skip).
        static object CopyValue(object value, Dictionary<object, object> map, int depth, bool engine)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            // Values nested deeper than eight levels are not copied and keep what the clone's
            // constructor gave. Unity's serializer stops at ten levels of nested serializable
            // classes.
            if (value is Delegate || depth > 8)
            {
                return Skip;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object v = CopyValue(array.GetValue(i), map, depth + 1, engine);
                    copy.SetValue(v == Skip ? null : v, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (typeof(Delegate).IsAssignableFrom(type.GetGenericArguments()[0]))
                {
                    return Skip;
                }
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object v = CopyValue(item, map, depth + 1, engine);
                    copy.Add(v == Skip ? null : v);
                }
                return copy;
            }
            if (type.FullName.StartsWith("System."))
            {
                return engine ? value : Skip;
            }
            if (type.IsSerializable || engine || IsEngineType(type))
            {
                object copy = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                ctor?.Invoke(copy, null);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }

        // ---- serialized references ----

        // Gives a project script's null inspector-set fields (serialized, not HideInInspector) of GameObject or Component
        // type a fresh object (a child GameObject holding the component; for project MonoBehaviour types the scene's
        // instance where one exists), and null arrays/lists of what the engine serializes an empty one. Engine stand-ins' fields are left.
        static void FillReferences(Component c)
        {
            if (fillDepth > 6)
            {
                return;
            }
            fillDepth++;
            try
            {
                for (Type t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f) && !f.IsDefined(typeof(HideInInspector), true) && f.GetValue(c) == null)
                        {
                            object value = FreshValue(c, f.FieldType, f.Name);
                            if (value != null)
                            {
                                f.SetValue(c, value);
                            }
                        }
                    }
                }
            }
            finally
            {
                fillDepth--;
            }
        }

        static bool IsReferenceType(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        // Element types the engine serializes in arrays and lists (a scene never leaves those null).
        static bool IsSerializedElement(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string) || t.IsSerializable;
        }

        static object FreshValue(Component owner, Type type, string name)
        {
            if (type.IsArray && type.GetArrayRank() == 1 && IsSerializedElement(type.GetElementType()))
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializedElement(type.GetGenericArguments()[0]))
            {
                return Activator.CreateInstance(type);
            }
            // A null field of a [Serializable] class type stays null here. In Unity the serializer
            // gives such a field a new instance.
            if (!IsReferenceType(type))
            {
                return null;
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(type) && !IsEngineType(type))
            {
                Object found = FindObjects(type, true).FirstOrDefault();
                if (found != null || type.IsAbstract)
                {
                    return found;
                }
            }
            if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
            {
                return null;
            }
            GameObject child = new GameObject(name);
            if (owner.transform is RectTransform)
            {
                ReplaceTransform(child, typeof(RectTransform));
            }
            child.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject))
            {
                return child;
            }
            Component added = child.AddComponent(type);
            if (added is UI.Button || added is UI.Toggle)
            {
                // Buttons and toggles come with their label, as the editor makes them.
                GameObject label = new GameObject("Text", typeof(RectTransform), typeof(UI.Text));
                label.transform.SetParent(child.transform, false);
            }
            return added;
        }

        // ---- scenes ----

        internal static void LoadScene(int buildIndex, LoadSceneMode mode, AsyncOperation op)
        {
            KeyValuePair<string, Action> build;
            if (!builds.TryGetValue(buildIndex, out build))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
                op?.Complete();
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in scenes.ToArray())
                {
                    UnloadScene(s);
                }
            }
            SceneData sd = new SceneData { handle = nextHandle++, name = build.Key, buildIndex = buildIndex };
            scenes.Add(sd);
            if (mode == LoadSceneMode.Single || activeScene == null)
            {
                activeScene = sd;
            }
            SceneData outerScene = building;
            List<Component> outerList = buildList;
            building = sd;
            buildList = new List<Component>();
            List<Component> built = buildList;
            try
            {
                build.Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building = outerScene;
                buildList = outerList;
            }
            sd.isLoaded = true;
            Attach(built);
            SendToAll("OnLevelWasLoaded", buildIndex);
            SceneManager.RaiseLoaded(new Scene(sd), mode);
            op?.Complete();
        }

        internal static void UnloadScene(SceneData sd)
        {
            foreach (GameObject go in LiveObjects().Where(g => g.sceneData == sd && g.transform.parentTransform == null))
            {
                DestroyNow(go);
            }
            sd.isLoaded = false;
            scenes.Remove(sd);
            if (activeScene == sd)
            {
                activeScene = scenes.FirstOrDefault();
            }
            SceneManager.RaiseUnloaded(new Scene(sd));
        }
    }
}
