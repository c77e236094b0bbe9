// Stand-in for Unity's player loop. Host is not a Unity type: it is the handle by which the host program
// runs frames (Start, Update, coroutines, Invoke, OnPostRender, end of frame, deferred Destroy), quits,
// and resets the world. Messages are called by reflection whatever their visibility, as Unity does;
// an exception in one is logged and kept in errors, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(float time, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static readonly List<Exception> errors = new List<Exception>();
        static int frameCount;

        public static void Reset()
        {
            foreach (GameObject o in objects) { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear(); errors.Clear();
            frameCount = 0;
            Time.time = 0;
            Input.NextFrame(); Input.NextFrame();
            RenderTexture.active = null;
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reload();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => !b.destroyed && b.enabled).ToList();

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.go.activeInHierarchy;

        /// <summary>
        /// Sends neither FixedUpdate nor LateUpdate, which Unity's loop also calls each frame.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            var behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Live(b)) Call(b, "Update");
            foreach (Coroutine r in routines.ToList())
                if (!(r.wait is WaitForEndOfFrame) && (r.wait is WaitForSeconds ? Time.time >= r.readyTime : frameCount >= r.readyFrame))
                    Advance(r);
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (Live(i.target)) Call(i.target, i.method);
            }
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy && o.GetComponent<Camera>() is Camera cam && cam.enabled).ToList())
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) if (Live(b)) Call(b, "OnPostRender");
            foreach (Coroutine r in routines.Where(r => r.wait is WaitForEndOfFrame && r.readyFrame <= frameCount).ToList())
                Advance(r);
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Time.time = frameCount * Time.deltaTime;
            Input.NextFrame();
        }

        public static void Quit()
        {
            // Sends only OnApplicationQuit, whereas Unity then also sends OnDisable and OnDestroy.
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit");
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            // Only parameterless methods are found. A Start or other message declared as returning
            // IEnumerator is called but its body never runs, whereas Unity starts it as a
            // coroutine.
            MethodInfo m = Method(b.GetType(), name);
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        static void Log(Exception e)
        {
            errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject o, bool wasActive)
        {
            if (wasActive != o.activeInHierarchy) Walk(o, wasActive ? "OnDisable" : null);
        }

        static void Walk(GameObject o, string disable, bool root = true)
        {
            if (!root && !o.active) return;
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                if (disable == null) Wake(b);
                else if (b.awoken && b.enabled) Call(b, disable);
            foreach (Transform child in o.transform) Walk(child.gameObject, disable, false);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r;
        }

        internal static void StopCoroutine(IEnumerator routine) => routines.RemoveAll(r => r.stack.Contains(routine));

        static void Advance(Coroutine r)
        {
            if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { routines.Remove(r); return; }
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Log(e); routines.Remove(r); return; }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count > 0) continue;
                    routines.Remove(r);
                    return;
                }
                if (top.Current is IEnumerator inner) { r.stack.Push(inner); continue; }
                r.wait = top.Current;
                // Any yielded value other than an IEnumerator, WaitForSeconds or
                // WaitForEndOfFrame, including a yielded Coroutine, resumes on the next frame,
                // whereas Unity waits for a yielded Coroutine to finish.
                r.readyFrame = r.wait is WaitForEndOfFrame ? frameCount : frameCount + 1;
                if (r.wait is WaitForSeconds w) r.readyTime = Time.time + w.seconds;
                return;
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float time) => invokes.Add((Time.time + time, target, method));

        internal static void Destroy(Object o) => toDestroy.Add(o);

        /// <summary>
        /// OnDestroy is never sent, whereas Unity sends it to the destroyed object's scripts.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                if (g.destroyed) return;
                if (g.activeInHierarchy) Walk(g, "OnDisable");
                g.transform.parentTransform?.children.Remove(g.transform);
                MarkDestroyed(g);
            }
            else if (o is Component c) { c.destroyed = true; c.go.components.Remove(c); }
            else if (o != null) o.destroyed = true;
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            foreach (Transform child in g.transform) MarkDestroyed(child.gameObject);
        }

        // Instantiate: copies the hierarchy with its components field by field (the serialized fields:
        // public ones, [SerializeField] ones and the engine's own), and points every reference into the
        // original hierarchy at the copy.
        internal static Object Clone(Object original)
        {
            // Only a GameObject can be cloned, as anything else fails this cast, whereas Unity's
            // Instantiate also copies a component together with its object.
            var go = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(go, null, map);
            copy.name = go.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Host).Assembly))
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            if (copy.activeInHierarchy) Walk(copy, null);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (Component c in original.components.Skip(1).Where(c => !c.destroyed))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.go = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList l when l.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object item in l) list.Add(Remap(item, map));
                    return list;
                case Events.UnityEventBase e: return e.CopyPersistent(v => Remap(v, map));
                default: return value;
            }
        }
    }
}
