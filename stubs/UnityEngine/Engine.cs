// Stand-in for the Unity player loop: the host calls Engine.RunFrame. Each frame advances
// Time.deltaTime by a fixed step, runs what the previous frame scheduled (animation events), Starts
// the behaviours that are new, Updates every active behaviour in creation order, steps coroutines
// and then carries out the destroys. Messages are found by name on the class and its bases, private
// ones too. Instantiate clones a hierarchy, pointing its inner references at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds that one frame lasts.</summary>
        public static float step = 1f / 30f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        static List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>True while a coroutine runs, an animation event waits or a destroy is pending.</summary>
        public static bool Busy => coroutines.Count > 0 || nextFrame.Count > 0 || pendingDestroy.Count > 0;

        public static void RunFrame()
        {
            // deltaTime is always this fixed step here, unlike Unity, where it is the measured
            // length of the previous frame.
            Time.deltaTime = step;
            Time.time += step;
            Time.frameCount++;
            List<Action> due = nextFrame;
            nextFrame = new List<Action>();
            due.ForEach(a => a());
            List<MonoBehaviour> present = behaviours.Where(Live).ToList();
            foreach (MonoBehaviour b in present.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Call(b, "Start", null, false);
            }
            foreach (MonoBehaviour b in present.Where(b => b.started && Live(b))) Call(b, "Update", null, false);
            foreach (CoroutineState c in coroutines.ToList())
            {
                // After the frame it started in, a routine resumes on every frame whatever it
                // yielded, so a timed wait lasts one frame, unlike Unity, which waits the time
                // given; a routine that yields WaitForEndOfFrame resumes in the same frame.
                if (c.frame == Time.frameCount && !(c.waiting is WaitForEndOfFrame)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else Advance(c);
            }
            DestroyPending();
        }

        static bool Live(MonoBehaviour b) => b && b.enabled && !b.gameObject.isPrefab && b.gameObject.activeInHierarchy;

        /// <summary>Sends a message (such as OnApplicationQuit) to every active behaviour, as the host does.</summary>
        public static void SendToAll(string message, object arg = null)
        {
            foreach (MonoBehaviour b in behaviours.Where(Live).ToList()) Call(b, message, arg, true);
        }

        /// <summary>Runs an action at the start of the next frame.</summary>
        internal static void Later(Action a) => nextFrame.Add(a);

        /// <summary>Destroys every object at once and forgets the prefabs, for a new scene.</summary>
        public static void Clear()
        {
            pendingDestroy.AddRange(objects.Where(g => g.transform.parent == null));
            DestroyPending();
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            nextFrame.Clear();
            Resources.prefabs.Clear();
            Input.touches = new Touch[0];
        }

        internal static void Call(MonoBehaviour b, string name, object arg, bool withArg)
        {
            Type type = b.GetType();
            Type argType = withArg ? arg?.GetType() : null;
            if (!methods.TryGetValue((type, name + argType), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
                    m = found.FirstOrDefault(x => x.GetParameters().Length == (argType == null ? 0 : 1)
                            && (argType == null || x.GetParameters()[0].ParameterType.IsAssignableFrom(argType)))
                        ?? found.FirstOrDefault();
                }
                methods[(type, name + argType)] = m;
            }
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { withArg ? arg : null };
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator e) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(c => Hierarchy(c.gameObject)));

        internal static void AwakeAll(GameObject g)
        {
            if (!g.activeInHierarchy || g.isPrefab) return;
            foreach (MonoBehaviour b in Hierarchy(g).Where(x => x.activeInHierarchy).SelectMany(x => x.GetComponents<MonoBehaviour>()).ToList())
            {
                if (b.awoken) continue;
                b.awoken = true;
                Call(b, "Awake", null, false);
            }
        }

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject g)
                {
                    List<GameObject> all = Hierarchy(g).ToList();
                    // OnDestroy goes to every behaviour in the hierarchy, even on objects that
                    // were never active, unlike Unity, which calls it only on objects that had
                    // been active.
                    foreach (MonoBehaviour b in all.SelectMany(x => x.GetComponents<MonoBehaviour>())) Call(b, "OnDestroy", null, false);
                    g.transform.SetParentRaw(null);
                    foreach (GameObject x in all)
                    {
                        x.destroyed = true;
                        x.components.ForEach(c => c.destroyed = true);
                        objects.Remove(x);
                    }
                }
                else if (o is Component c)
                {
                    if (c is MonoBehaviour b) Call(b, "OnDestroy", null, false);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else o.destroyed = true;
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new CoroutineState { owner = owner, frame = Time.frameCount };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return new Coroutine();
        }

        static void Advance(CoroutineState c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
                if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.waiting = top.Current;
                return;
            }
            coroutines.Remove(c);
        }

        internal class CoroutineState
        {
            public MonoBehaviour owner;
            public int frame;
            public object waiting;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        }

        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneObject(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            AwakeAll(copy);
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            copy.transform.SetParentRaw(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CloneObject(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Copies what Unity would serialize: values, strings, references (pointed at the copies
        /// inside the hierarchy), one-dimensional arrays and lists of those, and UnityEvents whose
        /// listeners are methods of objects (rebound to the copies). Other fields keep their initial value.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            object Remap(object v) => v is Object o && map.TryGetValue(o, out Object c) ? c : v;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                // Private fields are copied whether or not they carry SerializeField, unlike
                // Unity's Instantiate, which carries over only public and SerializeField fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    object v = f.GetValue(from);
                    Type ft = f.FieldType;
                    if (v == null) f.SetValue(to, null);
                    else if (ft.IsValueType || ft == typeof(string) || v is Object) f.SetValue(to, Remap(v));
                    else if (ft.IsArray && ft.GetArrayRank() == 1)
                    {
                        var src = (Array)v;
                        var arr = Array.CreateInstance(ft.GetElementType(), src.Length);
                        for (int i = 0; i < src.Length; i++) arr.SetValue(Remap(src.GetValue(i)), i);
                        f.SetValue(to, arr);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        foreach (object item in (IList)v) list.Add(Remap(item));
                        f.SetValue(to, list);
                    }
                    else if (v is Events.UnityEvent e) f.SetValue(to, e.Rebind(x => Remap(x)));
                }
            }
        }
    }
}
