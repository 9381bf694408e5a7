// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs around the scripts
// (messages, coroutines, Invoke, Destroy, Instantiate, scene loading) and EngineHost, the small host
// part through which tests and the example build scenes, run frames and give input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: what Unity itself does outside the scripts' API.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Every line written through Debug (Log, LogWarning, LogError).</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>The errors among them, exceptions thrown by scripts included.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Scene names in the order they were loaded.</summary>
        public static readonly List<string> LoadedScenes = new List<string>();

        /// <summary>Destroys every object and clears prefs, time, input, scenes and logs.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Log.Clear();
            Errors.Clear();
            LoadedScenes.Clear();
        }

        /// <summary>Loads a scene now: objects made in build get Awake once the build is done.</summary>
        public static void BuildScene(string name, Action build) { Engine.LoadScene(name, build); }

        /// <summary>Lets Application.LoadLevel(name) and SceneManager.LoadScene(name) build the scene.</summary>
        public static void RegisterScene(string name, Action build) { Engine.builders[name] = build; }

        /// <summary>Keeps a GameObject out of the scene: it never runs; Instantiate puts copies in.</summary>
        public static GameObject MakePrefab(GameObject go) { Engine.MakePrefab(go); return go; }

        public static void Frame(float deltaTime = 1f / 60f) { Engine.Frame(deltaTime); }

        public static void RunSeconds(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += deltaTime) Engine.Frame(deltaTime);
        }

        public static void MoveMouse(float x, float y) { Input.s_mouse = new Vector3(x, y, 0); }

        public static void PressMouse() { Input.s_held = true; Input.s_pressed = true; }

        public static void ReleaseMouse() { Input.s_held = false; Input.s_released = true; }

        public static void SetNetworkReachability(NetworkReachability reachability) { Application.s_reachability = reachability; }

        public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
    }

    internal static class Engine
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly HashSet<GameObject> s_kept = new HashSet<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Routine> s_routines = new List<Routine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static List<GameObject> s_building;
        static string s_pendingScene;
        static float s_fixedAccumulator;

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float resumeAt;
            public int yieldFrame;
            public Coroutine handle = new Coroutine();
            public Coroutine waitFor;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        internal static void Reset()
        {
            foreach (var g in s_objects.ToList()) DestroyNow(g);
            s_objects.Clear();
            s_kept.Clear();
            s_destroyQueue.Clear();
            s_routines.Clear();
            s_invokes.Clear();
            builders.Clear();
            s_pendingScene = null;
            s_building = null;
            s_fixedAccumulator = 0;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Screen.width = 1024;
            Screen.height = 768;
            Application.s_loadedLevelName = string.Empty;
            Application.s_reachability = NetworkReachability.NotReachable;
        }

        internal static IEnumerable<GameObject> SceneObjects() { return s_objects.Where(g => !g.m_destroyed).ToList(); }

        internal static IEnumerable<Component> LiveComponents() { return SceneObjects().SelectMany(g => g.Live()).ToList(); }

        internal static IEnumerable<MonoBehaviour> Behaviours() { return LiveComponents().OfType<MonoBehaviour>(); }

        internal static void Register(GameObject go)
        {
            go.m_inScene = true;
            s_objects.Add(go);
            s_building?.Add(go);
        }

        internal static void MakePrefab(GameObject go)
        {
            foreach (var g in go.Tree(true))
            {
                g.m_prefab = true;
                g.m_inScene = false;
                s_objects.Remove(g);
                s_building?.Remove(g);
            }
        }

        static bool Playing(GameObject go) { return go.m_inScene && !go.m_destroyed && s_building == null; }

        internal static void ComponentAdded(Component c)
        {
            if (Playing(c.gameObject) && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (!go.m_inScene) return;
            if (go.activeInHierarchy)
            {
                // Only scripts never woken get Awake here, and no OnEnable is sent, unlike Unity,
                // which calls OnEnable each time an object becomes active.
                if (s_building == null)
                    foreach (var c in go.GetComponentsInChildren<Component>()) Wake(c);
            }
            else
            {
                var tree = new HashSet<GameObject>(go.Tree(true));
                s_routines.RemoveAll(r => tree.Contains(r.owner.gameObject));
            }
        }

        /// <summary>A script gets Awake once; an enabled AudioSource with playOnAwake plays its clip.</summary>
        static void Wake(Component c)
        {
            if (c is MonoBehaviour b) Awake(b);
            else if (c is AudioSource a && a.playOnAwake && a.enabled && a.clip != null) a.Play();
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.m_awoken) return;
            b.m_awoken = true;
            Call(b, "Awake", null);
        }

        // Messages

        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (!s_methods.TryGetValue(key, out var found))
            {
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= argCount)
                        .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                }
                s_methods[key] = found;
            }
            return found;
        }

        internal static bool HasMethod(MonoBehaviour b, string name) { return FindMethod(b.GetType(), name, 1) != null; }

        /// <summary>Calls a script's method by name, as Unity calls its messages; an exception is logged.</summary>
        internal static object Call(MonoBehaviour b, string name, object arg, bool withArg = false)
        {
            var m = FindMethod(b.GetType(), name, withArg ? 1 : 0) ?? FindMethod(b.GetType(), name, 1);
            if (m == null) return null;
            var args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + b.GetType().Name + "." + name + "\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (var b in go.Live().OfType<MonoBehaviour>().ToList())
                {
                    if (!HasMethod(b, name)) continue;
                    received = true;
                    Call(b, name, value, value != null);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void Broadcast(string message, Func<MonoBehaviour, bool> when)
        {
            foreach (var b in Behaviours().ToList())
            {
                if (b.m_destroyed || !b.enabled || !b.gameObject.activeInHierarchy || !when(b)) continue;
                Call(b, message, null);
            }
        }

        // Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e, string name)
        {
            var r = new Routine { owner = owner, name = name };
            if (e == null) { r.handle.done = true; return r.handle; }
            r.stack.Push(e);
            s_routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var r in s_routines.Where(r => r.owner == (Object)owner && (name == null || r.name == name)).ToList())
            {
                r.handle.done = true;
                s_routines.Remove(r);
            }
        }

        static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                bool more;
                try
                {
                    more = r.stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + r.owner.GetType().Name + "\n" + e.StackTrace);
                    r.stack.Clear();
                    break;
                }
                if (!more) { r.stack.Pop(); continue; }
                object y = r.stack.Peek().Current;
                r.resumeAt = Time.time;
                r.yieldFrame = Time.frameCount;
                r.waitFor = null;
                if (y is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
                else if (y is Coroutine c) r.waitFor = c;
                else if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                // Any other yielded value resumes on the next frame after Update,
                // WaitForEndOfFrame and WaitForFixedUpdate included. Unity resumes
                // WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after the
                // next FixedUpdate.
                return;
            }
            r.handle.done = true;
            s_routines.Remove(r);
        }

        static void RunRoutines()
        {
            foreach (var r in s_routines.ToList())
            {
                if (!s_routines.Contains(r) || r.owner.m_destroyed) { s_routines.Remove(r); continue; }
                if (r.yieldFrame == Time.frameCount || (r.waitFor != null ? !r.waitFor.done : r.resumeAt > Time.time)) continue;
                Step(r);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            s_invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + delay });
        }

        // Destroy, Instantiate, scenes

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in go.Tree(true).ToList())
                {
                    // Destroying marks objects dead and unlinks them but sends no OnDisable or
                    // OnDestroy, which Unity calls on each script it destroys.
                    foreach (var c in g.m_components) c.m_destroyed = true;
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                    s_kept.Remove(g);
                }
                go.transform.m_parent?.m_children.Remove(go.transform);
                s_routines.RemoveAll(r => r.owner.m_destroyed);
                s_invokes.RemoveAll(i => i.owner.m_destroyed);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                c.m_destroyed = true;
                c.m_go.m_components.Remove(c);
                s_routines.RemoveAll(r => r.owner.m_destroyed);
                s_invokes.RemoveAll(i => i.owner.m_destroyed);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        internal static void Keep(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            s_kept.Add(go);
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var originals = root.Tree(true).ToList();
            foreach (var g in originals)
            {
                map[g] = Serialization.ShallowCopy(g);
                foreach (var c in g.m_components) map[c] = Serialization.ShallowCopy(c);
            }
            foreach (var copy in map.Values.ToList()) Serialization.CopyFields(copy, map);
            var rootCopy = (GameObject)map[root];
            rootCopy.transform.m_parent = null;
            rootCopy.name = root.name + "(Clone)";
            if (position.HasValue) rootCopy.transform.localPosition = position.Value;
            if (rotation.HasValue) rootCopy.transform.localRotation = rotation.Value;
            var copies = originals.Select(g => (GameObject)map[g]).ToList();
            foreach (var g in copies)
            {
                g.m_id = Serialization.NewId();
                g.m_prefab = false;
                foreach (var c in g.m_components)
                {
                    c.m_id = Serialization.NewId();
                    if (c is MonoBehaviour b) { b.m_awoken = false; b.m_started = false; }
                }
                Register(g);
            }
            if (s_building == null)
                foreach (var c in copies.Where(g => g.activeInHierarchy).SelectMany(g => g.Live()).ToList()) Wake(c);
            return original is GameObject ? rootCopy : (Object)map[original];
        }

        internal static void LoadScene(string name, Action build)
        {
            foreach (var g in SceneObjects().Where(g => !s_kept.Contains(g) && g.transform.parent == null).ToList()) DestroyNow(g);
            s_destroyQueue.RemoveAll(d => d.Key.m_destroyed);
            Physics.ClearContacts();
            var survivors = Behaviours().ToList();
            Application.s_loadedLevelName = name;
            EngineHost.LoadedScenes.Add(name);
            if (build == null) builders.TryGetValue(name, out build);
            s_building = new List<GameObject>();
            try
            {
                build?.Invoke();
            }
            finally
            {
                var built = s_building;
                s_building = null;
                foreach (var c in built.Where(g => !g.m_destroyed && g.activeInHierarchy).SelectMany(g => g.Live()).ToList())
                    Wake(c);
            }
            // The level index passed is always 0, where Unity passes the loaded scene's build
            // index.
            foreach (var b in survivors.Where(b => !b.m_destroyed)) Call(b, "OnLevelWasLoaded", 0, true);
        }

        internal static void RequestLoad(string name) { s_pendingScene = name; }

        // The frame

        internal static void Frame(float dt)
        {
            Input.BeginFrame();
            Time.BeginFrame(dt);

            foreach (var b in Behaviours().ToList())
            {
                if (b.m_destroyed || b.m_started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.m_started = true;
                Call(b, "Start", null);
            }

            s_fixedAccumulator += Time.deltaTime;
            int steps = 0;
            // At most ten FixedUpdate steps run per frame, and leftover time stays in the
            // accumulator for later frames. Unity limits the catch-up through
            // Time.maximumDeltaTime instead.
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && steps++ < 10)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.s_inFixed = true;
                Broadcast("FixedUpdate", b => b.m_started);
                Physics.Step(Time.fixedDeltaTime);
                Time.s_inFixed = false;
            }

            Broadcast("Update", b => b.m_started);

            foreach (var i in s_invokes.Where(i => i.at <= Time.time).ToList())
            {
                s_invokes.Remove(i);
                if (!i.owner.m_destroyed) Call(i.owner, i.method, null);
            }
            RunRoutines();

            Broadcast("LateUpdate", b => b.m_started);
            // OnGUI runs once per frame here; Unity calls it once per GUI event, so at least twice
            // a frame for layout and repaint.
            Broadcast("OnGUI", b => b.m_started);

            foreach (var d in s_destroyQueue.Where(d => d.Value <= Time.time).ToList())
            {
                s_destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }

            if (s_pendingScene != null)
            {
                var name = s_pendingScene;
                s_pendingScene = null;
                LoadScene(name, null);
            }
        }
    }

    /// <summary>
    /// What Unity's serialisation does for the scripts: serialised fields start as empty values, and
    /// Instantiate copies them, references to the original's own objects pointing at the copy's.
    /// </summary>
    internal static class Serialization
    {
        static int s_id = 1 << 24;
        static readonly MethodInfo s_clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static int NewId() { return ++s_id; }

        internal static object ShallowCopy(object o) { return s_clone.Invoke(o, null); }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && !t.IsArray && !(t.IsGenericType);
        }

        internal static void Initialize(object target, int depth = 0)
        {
            // Nested serialisable classes are filled at most five levels down, where Unity's
            // serialisation stops at a depth of ten.
            if (depth > 4) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (!Serialized(f) || f.GetValue(target) != null || f.DeclaringType.Namespace == "UnityEngine") continue;
                var t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = string.Empty;
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(t);
                    Initialize(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static void CopyFields(object target, Dictionary<object, object> map)
        {
            // Every field is copied, private unserialised ones too. Unity's Instantiate carries
            // over only serialised fields and leaves the rest at their initial values.
            foreach (var f in Fields(target.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(target), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is Object) return v;
            var t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            if (IsSerializableClass(t))
            {
                var copy = ShallowCopy(v);
                // Recording the copy keeps a class object that two fields share as one shared
                // copy. Unity's plain serialised fields hold such objects by value, so each field
                // gets a copy of its own.
                map[v] = copy;
                CopyFields(copy, map);
                return copy;
            }
            return v;
        }
    }
}
