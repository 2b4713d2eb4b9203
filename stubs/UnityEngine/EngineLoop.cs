// Stand-in for the Unity engine's player loop: it keeps the live objects, calls the message methods
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) by name, runs Invoke and coroutines on a
// virtual clock, destroys objects at the end of a frame, clones GameObject trees and gives the
// serialized fields of scene and prefab components their blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public float time;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Coroutine handle = new Coroutine();
            public float waitUntil;
            public int resumeFrame;
            public WWW www;
            public Coroutine after;
        }

        class Doomed
        {
            public Object obj;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Doomed> doomed = new List<Doomed>();
        internal static readonly List<WWW> pending = new List<WWW>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<Type> filling = new List<Type>();

        internal static float time;
        internal static float unscaledTime;
        internal static int frameCount;

        public static Action<string> Log = Console.WriteLine;

        // --- objects --------------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(o => !o.destroyed && !o.isAsset && o.transform.parent == null).ToList(); }
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Roots)
                {
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            return objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Component c = go.components.FirstOrDefault(x => !x.destroyed && type.IsInstanceOfType(x));
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        // --- messages -------------------------------------------------------------------------------

        static MethodInfo findMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                }
                methods[key] = found;
            }
            return found;
        }

        // Calls a method by name as the engine's messages do: with no argument, or with the one given.
        internal static object CallMethod(Component target, string name, object value)
        {
            MethodInfo m = (value != null ? findMethod(target.GetType(), name, 1) : null) ?? findMethod(target.GetType(), name, 0);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // Sends a message by name to every active object, as a native plug-in's message does.
        internal static void SendToAll(string name, object value)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    go.SendMessage(name, value);
                }
            }
        }

        static void send(Behaviour b, string name)
        {
            if (b is MonoBehaviour)
            {
                CallMethod(b, name, null);
            }
        }

        static bool isLive(Behaviour b)
        {
            return !b.destroyed && b.enabledInternal && b.gameObject.activeInHierarchy;
        }

        internal static void Awaken(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                send(b, "Awake");
            }
            UpdateEnabled(b);
        }

        internal static void UpdateEnabled(Behaviour b)
        {
            bool live = isLive(b) && b.awoken;
            if (live != b.enabledCalled)
            {
                b.enabledCalled = live;
                send(b, live ? "OnEnable" : "OnDisable");
            }
        }

        static IEnumerable<GameObject> subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in subtree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        // Applies a change of activity or parent and sends Awake, OnEnable and OnDisable where it
        // changed whether objects are active in the hierarchy.
        internal static void ChangeActive(GameObject go, Action change)
        {
            List<GameObject> before = subtree(go).Where(g => g.activeInHierarchy).ToList();
            change();
            foreach (GameObject g in subtree(go).ToList())
            {
                if (g.activeInHierarchy != before.Contains(g))
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Behaviour)
                        {
                            if (g.activeInHierarchy)
                            {
                                Awaken(c);
                            }
                            else
                            {
                                UpdateEnabled((Behaviour)c);
                            }
                        }
                    }
                }
            }
        }

        // --- placeholders ---------------------------------------------------------------------------

        static bool isSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        static IEnumerable<FieldInfo> serializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (isSerialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        static Type elementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        // A field of a component type that the object or one above it holds is linked to that one,
        // as a scene links a child's field to the controller it belongs to.
        static Component linkedAbove(Transform t, Type type)
        {
            for (; t != null; t = t.parent)
            {
                Component found = t.gameObject.components.Find(x => !x.destroyed && type.IsInstanceOfType(x));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Gives each null serialized GameObject or component field of a component made in a scene or
        // prefab a blank child named after the field; fields named prefab* are prefab assets outside
        // the scene. Arrays and lists of them are left empty: the code only walks them.
        internal static void FillPlaceholders(Component c)
        {
            Type type = c.GetType();
            if (filling.Contains(type))
            {
                return;
            }
            filling.Add(type);
            try
            {
                foreach (FieldInfo f in serializedFields(type))
                {
                    if (f.GetValue(c) != null || f.FieldType.IsSubclassOf(typeof(Delegate)))
                    {
                        continue;
                    }
                    Type element = elementType(f.FieldType);
                    if (element != null && typeof(Object).IsAssignableFrom(element))
                    {
                        f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(f.FieldType));
                    }
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && linkedAbove(c.transform, f.FieldType) != null)
                    {
                        f.SetValue(c, linkedAbove(c.transform, f.FieldType));
                    }
                    else if (f.FieldType == typeof(GameObject) || (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract))
                    {
                        // A placeholder another component of the object already has under that name is the same node.
                        Transform named = c.transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.isPlaceholder && t.gameObject.name == f.Name);
                        GameObject go = named != null ? named.gameObject : new GameObject(f.Name);
                        go.isPlaceholder = true;
                        if (f.Name.StartsWith("prefab", StringComparison.OrdinalIgnoreCase))
                        {
                            go.isAsset = true;
                        }
                        else
                        {
                            go.transform.SetParentKeepLocal(c.transform);
                        }
                        f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)go : go.GetComponent(f.FieldType));
                    }
                    else if (typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    {
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
            finally
            {
                filling.Remove(type);
            }
        }

        // --- cloning --------------------------------------------------------------------------------

        static GameObject cloneNode(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.layer = src.layer;
            go.tag = src.tag;
            go.activeSelfInternal = src.activeSelfInternal;
            go.isPlaceholder = src.isPlaceholder;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectInternal = go;
                if (c is Behaviour)
                {
                    ((Behaviour)copy).enabledInternal = ((Behaviour)c).enabledInternal;
                }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject childCopy = cloneNode(child.gameObject, map);
                childCopy.transform.parentInternal = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static object remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            IList list = value as IList;
            if (list != null && !(value is string))
            {
                IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    object item = remap(list[i], map);
                    if (copy is Array)
                    {
                        copy[i] = item;
                    }
                    else
                    {
                        copy.Add(item);
                    }
                }
                return copy;
            }
            return value;
        }

        // Deep-copies a GameObject tree with its components and serialized fields; references inside
        // the tree point at the copies. Awake and OnEnable run once the copy is in place.
        internal static GameObject Clone(GameObject src, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = cloneNode(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    foreach (FieldInfo f in serializedFields(pair.Key.GetType()))
                    {
                        if (!f.FieldType.IsSubclassOf(typeof(Delegate)))
                        {
                            f.SetValue(pair.Value, remap(f.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            root.activeSelfInternal = false;
            root.transform.SetParentKeepLocal(parent);
            root.SetActive(src.activeSelfInternal);
            return root;
        }

        // --- destroying -----------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            doomed.Add(new Doomed { obj = obj, time = time + t });
        }

        static void destroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    destroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    destroyComponent(c);
                }
                if (go.transform.parentInternal != null)
                {
                    go.transform.parentInternal.children.Remove(go.transform);
                }
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component && !(obj is Transform))
            {
                destroyComponent((Component)obj);
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void destroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b.enabledCalled)
                {
                    b.enabledCalled = false;
                    send(b, "OnDisable");
                }
                if (b.awoken)
                {
                    send(b, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        // --- invoke and coroutines ------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = time + delay });
        }

        // Runs an action of a stand-in after a delay on the virtual clock.
        internal static void Schedule(float delay, Action action)
        {
            invokes.Add(new Invocation { action = action, time = time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            invokes.RemoveAll(i => i.owner == (object)owner);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            advance(r);
            if (!r.handle.done)
            {
                routines.Add(r);
            }
            return r.handle;
        }

        static void advance(Routine r)
        {
            r.www = null;
            r.after = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    r.stack.Clear();
                    break;
                }
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    r.stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    r.waitUntil = time + ((WaitForSeconds)y).seconds;
                }
                r.www = y as WWW;
                r.after = y as Coroutine;
                r.resumeFrame = frameCount + 1;
                return;
            }
            r.handle.done = true;
        }

        static bool ready(Routine r)
        {
            return frameCount >= r.resumeFrame && time >= r.waitUntil
                && (r.www == null || r.www.isDone) && (r.after == null || r.after.done);
        }

        // --- the frame ------------------------------------------------------------------------------

        // Runs one frame: pending web requests complete, then Start, Update, due Invokes and
        // coroutines, then the objects destroyed during the frame go.
        public static void Step()
        {
            WWW.WaitAll(pending);
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            unscaledTime += FrameTime;

            List<Behaviour> live = objects.ToArray().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Behaviour>()).ToList();
            foreach (Behaviour b in live.Where(b => !b.started && isLive(b) && b.awoken).ToList())
            {
                b.started = true;
                send(b, "Start");
            }
            foreach (Behaviour b in live.Where(b => b.started && isLive(b)).ToList())
            {
                send(b, "Update");
            }
            foreach (Invocation i in invokes.Where(i => i.time <= time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(i);
                if (i.action != null)
                {
                    i.action();
                }
                else if (!i.owner.destroyed)
                {
                    CallMethod(i.owner, i.method, null);
                }
            }
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (ready(r))
                {
                    advance(r);
                    if (r.handle.done)
                    {
                        routines.Remove(r);
                    }
                }
            }
            foreach (Doomed d in doomed.Where(d => d.time <= time).ToList())
            {
                doomed.Remove(d);
                destroyNow(d.obj);
            }
        }

        // Runs frames until the virtual clock has moved on by the given seconds.
        public static void Run(float seconds)
        {
            float end = unscaledTime + seconds;
            do
            {
                Step();
            } while (unscaledTime < end - 0.0001f);
        }
    }
}
