// Stand-in for the Unity player's loop: it keeps every GameObject, steps simulated time one frame
// at a time in Unity's order, sends the Unity messages by name, runs coroutines, Invoke and
// deferred Destroy, loads scenes through builders that the host registers, and clones objects
// for Instantiate. The host program drives it; stand-ins print through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene, activeScene = "";
        internal static List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        private static double fixedAccumulator;
        private static bool building;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Where printed lines go (the console unless the host or a test says otherwise).</summary>
        public static Action<string> Output = Console.WriteLine;
        public static event Action FrameStarted;
        public static bool QuitRequested { get; internal set; }

        public static void Print(string line) => Output?.Invoke(line);
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static IEnumerable<GameObject> AllObjects() => objects.ToArray();

        /// <summary>Keeps a built object as a prefab: inactive, copied by Instantiate as an active object.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.SetActive(false);
            go.isPrefab = true;
            return go;
        }

        /// <summary>Destroys every object and clears all state, for a fresh start (a test or a restart).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); pendingLoads.Clear();
            scenes.Clear(); FrameStarted = null;
            pendingScene = null; activeScene = ""; fixedAccumulator = 0; QuitRequested = false;
            Time.Reset(); Input.Reset(); AudioSource.playing.Clear(); AudioListener.pause = false; AudioListener.volume = 1f;
            Cursor.visible = true; Cursor.lockState = CursorLockMode.None; Resources.registered.Clear(); PlayerPrefs.Reset();
            UnityEngine.InputSystem.Gamepad.Reset(); GameJolt.API.Scores.Reset(); Photon.Pun.PhotonNetwork.ResetLocalServer();
        }

        /// <summary>Runs one frame of the game.</summary>
        public static void Step()
        {
            FrameStarted?.Invoke();
            if (pendingScene != null) LoadPending();
            Time.Advance();
            Input.BeginFrame();

            foreach (Behaviour b in LiveBehaviours())
                if (!b.started && b.awakened) { b.started = true; Send(b, "Start", null); }

            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (Behaviour b in LiveBehaviours()) if (b.started) Send(b, "FixedUpdate", null);
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;

            foreach (Behaviour b in LiveBehaviours()) if (b.started) Send(b, "Update", null);
            RunInvokes();
            RunCoroutines(false);
            foreach (Behaviour b in LiveBehaviours()) if (b.started) Send(b, "LateUpdate", null);
            Event.current = Input.CurrentEvent();
            // OnGUI gets one call a frame here, carrying that frame's input event. Unity calls
            // OnGUI several times a frame, once for each event, layout and repaint among them.
            foreach (Behaviour b in LiveBehaviours()) if (b.started) Send(b, "OnGUI", null);
            Event.current.Set(KeyCode.None);
            RunCoroutines(true);
            AudioSource.Advance(Time.unscaledDeltaTime);

            foreach (var d in destroys.Where(d => d.time <= Time.timeAsDouble + 1e-6).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        /// <summary>Runs frames for the given seconds of unscaled time (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        private static IEnumerable<Behaviour> LiveBehaviours()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.enabled && !b.destroyed && go.activeInHierarchy) yield return b;
            }
        }

        private static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad && !go.destroyed) DestroyNow(go);
            destroys.RemoveAll(d => d.obj == null);
            activeScene = name;
            Print("[scene] " + name);
            // As when Unity loads a scene, Awake and OnEnable come once every object is built and wired.
            int kept = objects.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject go in objects.Skip(kept).ToArray()) Activated(go);
            foreach (AsyncOperation op in pendingLoads) op.finished = () => true;
            pendingLoads.Clear();
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                     .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a method by name (0 or 1 argument); returns what it returned.</summary>
        internal static object Call(Component target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        /// <summary>Sends a Unity message: a message written as a coroutine starts as one.</summary>
        internal static void Send(Component target, string name, object arg)
        {
            if (Call(target, name, arg) is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        internal static void LogException(Exception e) => Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        // ---- activation ----
        internal static void Activated(GameObject go)
        {
            if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (building || !(c is Behaviour b) || b.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!b.awakened) { b.awakened = true; Send(b, "Awake", null); }
            if (b.enabled && !b.destroyed && c.gameObject.activeInHierarchy) Send(b, "OnEnable", null);
        }

        private static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static Dictionary<GameObject, bool> ActiveStates(GameObject go) => Subtree(go).ToDictionary(g => g, g => g.activeInHierarchy);

        internal static void ActivationChanged(GameObject go, Dictionary<GameObject, bool> before)
        {
            foreach (GameObject g in Subtree(go))
            {
                if (g.destroyed || !before.TryGetValue(g, out bool was) || was == g.activeInHierarchy) continue;
                if (g.activeInHierarchy) { foreach (Component c in g.components.ToArray()) Wake(c); }
                else
                {
                    foreach (Component c in g.components.ToArray())
                        if (c is Behaviour b && b.awakened && b.enabled) Send(b, "OnDisable", null);
                    coroutines.RemoveAll(co => co.owner.gameObject == g);
                }
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.timeAsDouble + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // Destroying a Transform does nothing here and logs nothing, where Unity logs an
            // error. Any other object that is not a component, such as a ScriptableObject, is only
            // flagged as destroyed and gets no OnDisable or OnDestroy, which Unity does send to a
            // ScriptableObject.
            if (obj is GameObject go)
            {
                foreach (GameObject g in Subtree(go).Reverse())
                {
                    foreach (Component c in g.components.ToArray()) EndComponent(c, g.activeInHierarchy);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                EndComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        private static void EndComponent(Component c, bool active)
        {
            if (c is Behaviour b && b.awakened)
            {
                if (active && b.enabled) Send(b, "OnDisable", null);
                Send(b, "OnDestroy", null);
            }
            c.destroyed = true;
            coroutines.RemoveAll(co => co.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = RoutineName(routine) };
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        private static string RoutineName(IEnumerator routine)
        {
            string n = routine.GetType().Name; // compiler-made names look like <Name>d__12
            return n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : n;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        private static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                co.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.waitUntil = Time.timeAsDouble + w.seconds;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                object w = co.waiting;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.timeAsDouble + 1e-6 >= co.waitUntil;
                else if (w is Coroutine other) ready = other.done;
                else if (w is AsyncOperation op) ready = op.isDone;
                else ready = Time.frameCount > co.waitFrame;
                if (ready) Resume(co);
            }
        }

        // ---- Invoke ----
        internal class PendingInvoke { public MonoBehaviour owner; public string method; public double time; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time.timeAsDouble + delay });

        private static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.Where(i => i.time <= Time.timeAsDouble + 1e-6).ToList())
            {
                if (!invokes.Contains(i)) continue;
                invokes.Remove(i);
                // Call also runs a method that takes one parameter, passing null or the parameter
                // type's default. It skips a missing method without a message. Unity's Invoke only
                // calls methods without parameters and logs an error when it can't.
                if (i.owner != null && i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method, null);
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is ScriptableObject || !(original is GameObject || original is Component))
            {
                var copy = (Object)CloneMembers(original, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            GameObject root = CopyTree(source, map, made);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform && c.GetType() == typeof(Transform))) CopyFields(c, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            if (source.isPrefab) root.activeSelfFlag = true;
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (!position.HasValue && parent == null) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
            foreach (GameObject g in made) objects.Add(g);
            foreach (GameObject g in made) Activated(g);
            return original is GameObject ? root : map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
        {
            Transform t = source.transform;
            var transform = (Transform)Activator.CreateInstance(t.GetType(), true);
            var go = new GameObject(source.name, false, null, transform)
            { tag = source.tag, layer = source.layer, activeSelfFlag = source.activeSelfFlag };
            transform.localPosition = t.localPosition; transform.localRotation = t.localRotation; transform.localScale = t.localScale;
            map[source] = go; map[t] = transform;
            made.Add(go);
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in t.children.ToArray())
                CopyTree(child.gameObject, map, made).transform.SetParent(transform, false);
            return go;
        }

        private static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject), typeof(Transform) };

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (Type t = from.GetType(); t != null && !coreTypes.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        private static bool Serialized(FieldInfo f)
        {
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        private static object CloneMembers(object value, Dictionary<Object, Object> map)
        {
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            if (copy is Object o) o.destroyed = false;
            CopyFields(value, copy, map);
            return copy;
        }

        private static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type type = v.GetType();
            // A delegate field is copied as it stands, so the clone's field holds the source's
            // handlers. Unity does not serialize delegates, so Instantiate would not copy them.
            if (type.IsPrimitive || type.IsEnum || v is string || v is Delegate || type.IsValueType) return v;
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) b.SetValue(CloneValue(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList list && type.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (object item in list) n.Add(CloneValue(item, map));
                return n;
            }
            if (type.IsDefined(typeof(SerializableAttribute)) || type.Assembly == typeof(Object).Assembly) return CloneMembers(v, map);
            // Anything else, such as a Dictionary or a class without [Serializable], ends up as
            // one instance shared by source and clone. Unity would not copy such a field, and the
            // clone would keep its own initial value.
            return v;
        }
    }
}
