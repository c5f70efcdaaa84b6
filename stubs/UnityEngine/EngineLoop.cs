// Stand-in for the Unity engine: the player loop that the engine runs and the start (host) drives here.
// It keeps the scene's objects, calls the MonoBehaviour messages (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy...), runs Invoke and coroutines, copies objects for Instantiate, and loads
// the scenes and prefabs that the host registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WaitUntil;
        internal bool Done;
    }

    public static class EngineLoop
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<AsyncOperation> s_PendingScenes = new List<AsyncOperation>();
        static bool s_InFixed;

        class InvokeEntry { public MonoBehaviour Owner; public string Name; public float At; public float Rate; }

        /// <summary>While true, new GameObjects are assets (prefabs): outside the scene, no life cycle.</summary>
        public static bool CreatingAssets;

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void RegisterAsset(string path, Object asset) { s_Assets[path] = asset; }
        internal static Object FindAsset(string path) { Object o; return s_Assets.TryGetValue(path, out o) ? o : null; }

        internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Objects.Add(go); }
        /// <summary>The colliders of the scene, for the physics queries.</summary>
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static void Added(GameObject go, Component c)
        {
            if (c is Collider && !go.m_IsAsset) s_Colliders.Add((Collider)c);
        }
        /// <summary>Every object of the loaded scenes, active or not.</summary>
        public static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }

        /// <summary>Loads a registered scene; without additive, the objects not kept with DontDestroyOnLoad go first.</summary>
        public static void LoadScene(string name, bool additive)
        {
            Action build;
            if (!s_Scenes.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered"); return; }
            if (!additive)
            {
                foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.m_DontDestroy)) DestroyNow(go);
                Time.s_LevelLoadTime = Time.time;
            }
            build();
        }
        internal static void LoadSceneLater(string name) { s_PendingScenes.Add(new AsyncOperation { m_Scene = name }); }
        internal static AsyncOperation LoadSceneAsync(string name) { var op = new AsyncOperation { m_Scene = name }; s_PendingScenes.Add(op); return op; }

        // ---- messages ----
        public static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            s_Methods[key] = m;
            return m;
        }

        /// <summary>Calls the message on the behaviour if its class has it; an exception is logged, as the engine does.</summary>
        public static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object r = m.Invoke(b, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (r is IEnumerator && b.IsAlive) StartCoroutine(b, (IEnumerator)r, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static bool Send(GameObject go, string method, object value)
        {
            bool any = false;
            foreach (MonoBehaviour b in go.m_Components.OfType<MonoBehaviour>().ToArray())
                if (b.IsAlive) any |= Call(b, method, value);
            return any;
        }

        // ---- life cycle ----
        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && c.gameObject.activeInHierarchy && !c.gameObject.m_IsAsset) Wake(b);
        }
        static readonly List<MonoBehaviour> s_PendingStarts = new List<MonoBehaviour>();
        static void Wake(MonoBehaviour b)
        {
            if (!b.m_Awoken) { b.m_Awoken = true; s_PendingStarts.Add(b); Call(b, "Awake"); }
            if (b.enabled && b.IsAlive && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }
        internal static void Activated(GameObject go)
        {
            if (go.m_IsAsset) return;
            foreach (Transform t in go.transform.Descendants(true).ToArray())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Animator a in t.gameObject.m_Components.OfType<Animator>()) a.Enter(a.defaultState, 0f);
                foreach (MonoBehaviour b in t.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                    if (b.IsAlive && t.gameObject.activeInHierarchy) Wake(b);
            }
        }
        /// <summary>Activates a scene's roots together, as a scene load does: every object is active before the first Awake.</summary>
        public static void Activate(params GameObject[] roots)
        {
            foreach (GameObject go in roots) go.m_ActiveSelf = true;
            foreach (GameObject go in roots) if (go.activeInHierarchy) Activated(go);
        }
        internal static void Deactivated(GameObject go)
        {
            if (go.m_IsAsset) return;
            foreach (Transform t in go.transform.Descendants(true).ToArray())
            {
                if (!t.gameObject.m_ActiveSelf && t != go.transform) continue;
                foreach (MonoBehaviour b in t.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                {
                    StopCoroutines(b, c => true);
                    if (b.enabled && b.m_Awoken) Call(b, "OnDisable");
                }
            }
        }
        internal static void EnabledChanged(Behaviour c, bool value)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.gameObject.m_IsAsset) return;
            if (value) Wake(b); else if (b.m_Awoken) Call(b, "OnDisable");
        }

        static IEnumerable<MonoBehaviour> ActiveBehaviours()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                for (int i = 0; i < go.m_Components.Count; i++)
                {
                    MonoBehaviour b = go.m_Components[i] as MonoBehaviour;
                    if (b != null && b.enabled && b.IsAlive && b.m_Awoken) yield return b;
                }
            }
        }
        /// <summary>The project's script execution order by type name: a lower number starts first, an unlisted type at 0.</summary>
        public static readonly Dictionary<string, int> ScriptOrder = new Dictionary<string, int>();
        /// <summary>Start, before the first Update of each behaviour that is awake, enabled and active, in the script execution order.</summary>
        static void RunStarts()
        {
            for (int pass = 0; pass < 10 && s_PendingStarts.Count > 0; pass++)
                foreach (MonoBehaviour b in s_PendingStarts.OrderBy(x => { int o; ScriptOrder.TryGetValue(x.GetType().Name, out o); return o; }).ToArray())
                {
                    if (!b.IsAlive) { s_PendingStarts.Remove(b); continue; }
                    if (b.m_Started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    s_PendingStarts.Remove(b);
                    b.m_Started = true;
                    Call(b, "Start");
                }
        }
        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in ActiveBehaviours())
                if (b.IsAlive && b.enabled && b.gameObject.activeInHierarchy && b.m_Started) Call(b, message);
        }

        /// <summary>Sends a message to every active behaviour: OnApplicationPause, OnApplicationQuit...</summary>
        public static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour b in ActiveBehaviours()) if (b.IsAlive) Call(b, message, arg);
        }

        /// <summary>The app's end, as the engine does it: OnApplicationQuit to every active behaviour, then every object is disabled and destroyed.</summary>
        public static void Quit()
        {
            SendToAll("OnApplicationQuit", null);
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
        }

        /// <summary>One frame of the engine: Start, FixedUpdate and physics, Update, coroutines, Invoke, LateUpdate, end of frame.</summary>
        public static void Step(float dt)
        {
            foreach (AsyncOperation op in s_PendingScenes.ToArray())
                if (op.allowSceneActivation) { s_PendingScenes.Remove(op); LoadScene(op.m_Scene, true); op.m_Done = true; }
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();
            while (Time.timeScale > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                s_InFixed = true;
                Physics.s_Epoch++;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                s_InFixed = false;
                ResumeCoroutines(c => c.Waiting is WaitForFixedUpdate);
            }
            Physics.s_Epoch++;
            Broadcast("Update");
            foreach (GameObject go in s_Objects.ToArray())
                if (go.activeInHierarchy) foreach (Animator a in go.m_Components.OfType<Animator>().ToArray()) if (a.enabled) a.Tick(Time.deltaTime);
            ResumeCoroutines(c => c.Waiting == null || (c.Waiting is WaitForSeconds && Time.time >= c.WaitUntil)
                || (c.Waiting is Coroutine && ((Coroutine)c.Waiting).Done) || (c.Waiting is AsyncOperation && ((AsyncOperation)c.Waiting).isDone)
                || (c.Waiting is CustomYieldInstruction && !((CustomYieldInstruction)c.Waiting).keepWaiting));
            RunInvokes();
            Broadcast("LateUpdate");
            ResumeCoroutines(c => c.Waiting is WaitForEndOfFrame);
            RunDestroys();
            Input.EndFrame();
            Time.frameCount++;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = b, Name = name, At = Time.time + time, Rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour b, string name) { s_Invokes.RemoveAll(i => i.Owner == (object)b && (name == null || i.Name == name)); }
        internal static bool IsInvoking(MonoBehaviour b, string name) { return s_Invokes.Any(i => i.Owner == (object)b && (name == null || i.Name == name)); }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.OrderBy(i => i.At).ToArray())
            {
                if (!s_Invokes.Contains(e) || e.At > Time.time) continue;
                if (!e.Owner.IsAlive) { s_Invokes.Remove(e); continue; }
                if (e.Rate > 0) e.At += e.Rate; else s_Invokes.Remove(e);
                if (!e.Owner.gameObject.activeInHierarchy) continue;
                if (!Call(e.Owner, e.Name)) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            var c = new Coroutine { Owner = b, Root = routine, MethodName = name };
            c.Stack.Push(routine);
            if (!b.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                c.Done = true;
                return c;
            }
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in s_Coroutines.Where(c => c.Owner == (object)b && which(c)).ToArray()) { c.Done = true; s_Coroutines.Remove(c); }
        }
        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.Done && s_Coroutines.Contains(c) && ready(c)) Advance(c);
        }
        static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                if (!c.Owner.IsAlive) { Finish(c); return; }
                IEnumerator top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.Done) return;
                if (!more)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { c.Stack.Push((IEnumerator)y); continue; }
                c.Waiting = y;
                if (y is WaitForSeconds) c.WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
                if (y is Coroutine && ((Coroutine)y).Done) continue;
                if (y is AsyncOperation && ((AsyncOperation)y).isDone) continue;
                return;
            }
        }
        static void Finish(Coroutine c) { c.Done = true; s_Coroutines.Remove(c); }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float t) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        static void RunDestroys()
        {
            foreach (var d in s_Destroys.ToArray())
                if (d.Value <= Time.time) { s_Destroys.Remove(d); if (d.Key != null) DestroyNow(d.Key); }
        }
        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            // Destroying a Transform here destroys its whole GameObject. Unity refuses to destroy
            // a Transform component and logs an error telling the caller to destroy the GameObject
            // instead.
            if (obj is Transform) go = ((Transform)obj).gameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivated(go);
                foreach (Transform t in go.transform.Descendants(true).ToArray())
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null) { if (b.m_Awoken) Call(b, "OnDestroy"); CancelInvoke(b, null); }
                        c.m_Destroyed = true;
                        if (c is Collider) s_Colliders.Remove((Collider)c);
                    }
                go.transform.SetParentRaw(null);
                foreach (Transform t in go.transform.Descendants(true).ToArray()) { t.gameObject.m_Destroyed = true; s_Objects.Remove(t.gameObject); }
                GameObject.s_ActiveVersion++;
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                MonoBehaviour b = comp as MonoBehaviour;
                if (b != null && b.IsAlive)
                {
                    StopCoroutines(b, c => true);
                    if (b.enabled && b.m_Awoken && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    if (b.m_Awoken) Call(b, "OnDestroy");
                    CancelInvoke(b, null);
                }
                comp.m_Destroyed = true;
                GameObject.s_ActiveVersion++;
                if (comp is Collider) s_Colliders.Remove((Collider)comp);
                comp.gameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            bool saved = CreatingAssets;
            CreatingAssets = false;
            GameObject dst = CopyTree(src, map);
            CreatingAssets = saved;
            dst.name = src.name + "(Clone)";
            dst.m_ActiveSelf = false;
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (parent != null) dst.transform.SetParent(parent, false);
            if (position.HasValue) dst.transform.position = position.Value;
            if (rotation.HasValue) dst.transform.rotation = rotation.Value;
            if (src.m_ActiveSelf) dst.SetActive(true);
            return original is GameObject ? dst : (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.m_ActiveSelf = src.m_ActiveSelf || map.Count == 0;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = dst;
                if (c is Behaviour) ((Behaviour)n).enabledRaw = ((Behaviour)c).enabled;
                dst.m_Components.Add(n);
                Added(dst, n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_Children)
                CopyTree(child.gameObject, map).transform.SetParentRaw(dst.transform);
            return dst;
        }
        /// <summary>Copies the fields that the engine serializes: the engine's own components whole, a script's public or [SerializeField] fields; references into the copied tree remapped.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && t.Assembly != typeof(Object).Assembly) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (v.GetType().IsValueType) return v;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) l.Add(CopyValue(e, map));
                return l;
            }
            if (v.GetType().IsSerializable && !(v is Delegate) && !(v is IDictionary))
            {
                object n = Activator.CreateInstance(v.GetType(), true);
                foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }
}
