// Stand-in for the Unity engine's player loop: lifecycle calls, coroutines, deferred Destroy,
// Instantiate and scene loading. The host calls Engine.Step() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Step advances time by exactly this amount, while Unity measures each frame's real
        /// duration.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static List<GameObject> Objects = new List<GameObject>();
        private static List<Coroutine> _coroutines = new List<Coroutine>();
        private static List<Tuple<Object, float>> _destroyQueue = new List<Tuple<Object, float>>();
        private static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        internal static List<Action> FrameHooks = new List<Action>();
        public static bool QuitRequested;

        /// <summary>Forgets every object and timer: a fresh engine, as at a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            Objects.Clear(); _coroutines.Clear(); _destroyQueue.Clear(); FrameHooks.Clear();
            Time.Reset(); Input.Reset(); Physics.Reset(); QuitRequested = false;
            SceneManagement.SceneManager.Reset();
        }

        public static IEnumerable<GameObject> AllObjects { get { return Objects.Where(g => !g.destroyed); } }

        public static void Step()
        {
            Time.Advance(FrameTime);
            List<Component> all = LiveBehaviours();
            foreach (Component c in all) StartIfNeeded(c);
            // FixedUpdate runs exactly once per Step, before physics, whereas Unity runs it zero
            // or more times per frame on its own fixed timestep.
            foreach (Component c in all) if (Runs(c)) Call(c, "FixedUpdate");
            Physics.Step(Time.deltaTime);
            foreach (Component c in LiveBehaviours())
            {
                if (!Runs(c)) continue;
                StartIfNeeded(c);
                Call(c, "Update");
            }
            RunCoroutines();
            foreach (Component c in LiveBehaviours()) if (Runs(c) && c.started) Call(c, "LateUpdate");
            foreach (Action hook in FrameHooks.ToArray()) Guard(hook);
            RunDestroys();
            SceneManagement.SceneManager.Tick();
            Input.EndFrame();
            // Dirty prefs go to disk at the end of every frame, while Unity writes them only on
            // PlayerPrefs.Save or when the application quits.
            PlayerPrefs.Save();
        }

        private static List<Component> LiveBehaviours()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in Objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour) list.Add(c);
            return list;
        }

        private static bool Runs(Component c) { return !c.destroyed && ((Behaviour)c).isActiveAndEnabled; }

        private static void StartIfNeeded(Component c)
        {
            if (c.started || !Runs(c)) return;
            c.started = true;
            object r = Call(c, "Start");
            if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
        }

        internal static void Activate(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c.destroyed || c.onEnabled || !c.gameObject.activeInHierarchy) return;
            if (c is Behaviour b && !b.enabled) return;
            c.onEnabled = true;
            Call(c, "OnEnable");
        }

        internal static void Deactivate(Component c)
        {
            if (c.onEnabled)
            {
                c.onEnabled = false;
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour m && !c.gameObject.activeInHierarchy) StopCoroutines(m);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            _methods[key] = m;
            return m;
        }

        /// <summary>Calls a message method (Awake, Update, OnTriggerEnter...) if the object has one.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            int n = m.GetParameters().Length;
            try
            {
                return m.Invoke(target, n == 0 ? null : args.Take(n).ToArray());
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Runs a script call as the engine does: an exception is logged and the game goes on.</summary>
        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Sends a message to every script of every live object, active or not (OnApplicationQuit, OnApplicationPause...).</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (GameObject go in Objects.ToArray())
                if (!go.destroyed)
                    foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && c.awoken) Call(c, name, args);
        }

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
                if (co.owner == (object)owner) co.stopped = true;
        }

        private static void Advance(Coroutine co)
        {
            co.waitingFor = null;
            co.frame = Time.frameCount;
            while (true)
            {
                if (co.stopped || co.owner.destroyed) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingFor = cur;
                if (cur is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            object w = co.waitingFor;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt - 0.0001f;
            if (w is Coroutine c) return c.done;
            if (w is AsyncOperation op) return op.isDone;
            // Any other yielded value, including WaitForEndOfFrame or WaitForFixedUpdate, resumes
            // in the next frame's coroutine pass. Unity resumes WaitForEndOfFrame at the end of
            // the same frame and WaitForFixedUpdate after the next FixedUpdate.
            return co.frame < Time.frameCount;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.stopped || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            _coroutines.RemoveAll(c => c.done);
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            _destroyQueue.Add(Tuple.Create(obj, Time.time + t));
        }

        private static void RunDestroys()
        {
            foreach (Tuple<Object, float> d in _destroyQueue.ToArray())
            {
                if (d.Item2 > Time.time + 0.0001f) continue;
                _destroyQueue.Remove(d);
                if (d.Item1) DestroyNow(d.Item1);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                List<Transform> all = go.transform.Hierarchy().ToList();
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components.ToArray()) Deactivate(c);
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        if (c.awoken) Call(c, "OnDestroy");
                        c.destroyed = true;
                        if (c is MonoBehaviour m) StopCoroutines(m);
                    }
                    t.gameObject.destroyed = true;
                    Objects.Remove(t.gameObject);
                }
                go.transform.SetParent(null, true);
            }
            else if (obj is Component c)
            {
                Deactivate(c);
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            else obj.destroyed = true;
        }

        #endregion

        #region Instantiate

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> pose)
        {
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            // Anything other than a GameObject, Component or ScriptableObject comes back as the
            // same object, uncopied, whereas Unity's Instantiate makes a new copy (of a Material,
            // for example).
            if (!(original is GameObject) && !(original is Component)) return original;
            GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(srcGo.transform, map);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component sc) CopyFields(sc, pair.Value, map);
            if (pose != null)
            {
                root.transform.SetParent(parent, false);
                root.transform.position = pose.Item1;
                root.transform.rotation = pose.Item2;
            }
            else if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            if (root.activeInHierarchy)
                foreach (Transform t in root.transform.Hierarchy().ToList())
                    if (t.gameObject.activeInHierarchy)
                        foreach (Component c in t.gameObject.components.ToArray()) Activate(c);
            return (Object)map[original];
        }

        private static GameObject CopyTree(Transform src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.gameObject.name);
            go.SetActiveSilently(src.gameObject.activeSelf);
            go.layer = src.gameObject.layer;
            go.tag = src.gameObject.tag;
            map[src.gameObject] = go;
            map[src] = go.transform;
            foreach (Component c in src.gameObject.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.children.ToArray())
            {
                GameObject cc = CopyTree(child, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static readonly HashSet<Type> EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            bool stubType = src.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = src.GetType(); t != null && !EngineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!stubType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!stubType && !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        /// <summary>What Unity's serializer keeps: plain values, engine objects, [Serializable] classes and arrays or lists of them.</summary>
        private static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == typeof(object).Assembly) return false;
            // Any value type outside the core library counts as serializable here, while Unity
            // keeps a custom struct only if it carries [Serializable].
            return t.IsValueType || (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null);
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field stays null in the clone, while Unity's serializer gives a null field of
            // a [Serializable] class a fresh instance.
            if (v == null) return null;
            object mapped;
            if (v is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (Serializable(t))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        #endregion
    }
}
