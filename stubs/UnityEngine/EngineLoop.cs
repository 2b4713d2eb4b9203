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
        /// <summary>
        /// Every Step moves the unscaled clock by exactly this much, so 30 steps make one virtual
        /// second whatever the wall clock does; Unity measures each frame's real duration instead.
        /// </summary>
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
                        Transform node = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                        if (node != null && node.gameObject.activeInHierarchy)
                        {
                            return node.gameObject;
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
                    Component component = go.components.FirstOrDefault(x => !x.destroyed && type.IsInstanceOfType(x));
                    if (component != null)
                    {
                        return component;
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
            MethodInfo method = (value != null ? findMethod(target.GetType(), name, 1) : null) ?? findMethod(target.GetType(), name, 0);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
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

        static void send(Behaviour behaviour, string name)
        {
            if (behaviour is MonoBehaviour)
            {
                CallMethod(behaviour, name, null);
            }
        }

        static bool isLive(Behaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabledInternal && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Awaken(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour == null || !component.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                send(behaviour, "Awake");
            }
            UpdateEnabled(behaviour);
        }

        internal static void UpdateEnabled(Behaviour behaviour)
        {
            bool live = isLive(behaviour) && behaviour.awoken;
            if (live != behaviour.enabledCalled)
            {
                behaviour.enabledCalled = live;
                send(behaviour, live ? "OnEnable" : "OnDisable");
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

        static bool isSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute))
                && (field.IsPublic || field.IsDefined(typeof(SerializeField)));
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

        static Type elementType(Type fieldType)
        {
            if (fieldType.IsArray)
            {
                return fieldType.GetElementType();
            }
            return fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) ? fieldType.GetGenericArguments()[0] : null;
        }

        // A field of a component type that the object or one above it holds is linked to that one,
        // as a scene links a child's field to the controller it belongs to.
        static Component linkedAbove(Transform node, Type type)
        {
            for (; node != null; node = node.parent)
            {
                Component found = node.gameObject.components.Find(x => !x.destroyed && type.IsInstanceOfType(x));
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
        internal static void FillPlaceholders(Component component)
        {
            Type type = component.GetType();
            if (filling.Contains(type))
            {
                return;
            }
            filling.Add(type);
            try
            {
                foreach (FieldInfo f in serializedFields(type))
                {
                    if (f.GetValue(component) != null || f.FieldType.IsSubclassOf(typeof(Delegate)))
                    {
                        continue;
                    }
                    Type element = elementType(f.FieldType);
                    if (element != null && typeof(Object).IsAssignableFrom(element))
                    {
                        f.SetValue(component, f.FieldType.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(f.FieldType));
                    }
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && linkedAbove(component.transform, f.FieldType) != null)
                    {
                        // Unity never fills a reference the scene left empty; here a component
                        // field takes the nearest matching live component, searching this object
                        // first and then each ancestor upward.
                        f.SetValue(component, linkedAbove(component.transform, f.FieldType));
                    }
                    else if (f.FieldType == typeof(GameObject) || (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract))
                    {
                        // A placeholder another component of the object already has under that name is the same node.
                        Transform named = component.transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.isPlaceholder && t.gameObject.name == f.Name);
                        // Unity leaves an unassigned GameObject or component field null; this stub
                        // hands it a blank object instead, reusing a placeholder child already
                        // carrying the field's name, so two components of one object with a field
                        // of the same name share that node.
                        GameObject go = named != null ? named.gameObject : new GameObject(f.Name);
                        go.isPlaceholder = true;
                        if (f.Name.StartsWith("prefab", StringComparison.OrdinalIgnoreCase))
                        {
                            // Unity would leave this null as well; here a field named prefab...,
                            // in any letter case, gets an unparented asset object, which Roots
                            // never lists.
                            go.isAsset = true;
                        }
                        else
                        {
                            go.transform.SetParentKeepLocal(component.transform);
                        }
                        f.SetValue(component, f.FieldType == typeof(GameObject) ? (object)go : go.GetComponent(f.FieldType));
                    }
                    else if (typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    {
                        // Other engine object types with a public parameterless constructor get a
                        // fresh instance here, where Unity leaves an unassigned reference null.
                        f.SetValue(component, Activator.CreateInstance(f.FieldType));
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
            Object engineObject = value as Object;
            if (engineObject != null)
            {
                Object mapped;
                return map.TryGetValue(engineObject, out mapped) ? mapped : engineObject;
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

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            doomed.Add(new Doomed { obj = obj, time = time + delay });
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

        static void destroyComponent(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null)
            {
                if (behaviour.enabledCalled)
                {
                    behaviour.enabledCalled = false;
                    send(behaviour, "OnDisable");
                }
                if (behaviour.awoken)
                {
                    send(behaviour, "OnDestroy");
                }
            }
            component.destroyed = true;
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
            Routine running = new Routine { owner = owner };
            running.stack.Push(routine);
            advance(running);
            if (!running.handle.done)
            {
                routines.Add(running);
            }
            return running.handle;
        }

        static void advance(Routine running)
        {
            running.www = null;
            running.after = null;
            while (running.stack.Count > 0)
            {
                IEnumerator top = running.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    running.stack.Clear();
                    break;
                }
                if (!more)
                {
                    running.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    running.stack.Push((IEnumerator)yielded);
                    continue;
                }
                if (yielded is WaitForSeconds)
                {
                    running.waitUntil = time + ((WaitForSeconds)yielded).seconds;
                }
                running.www = yielded as WWW;
                running.after = yielded as Coroutine;
                running.resumeFrame = frameCount + 1;
                return;
            }
            running.handle.done = true;
        }

        static bool ready(Routine running)
        {
            return frameCount >= running.resumeFrame && time >= running.waitUntil
                && (running.www == null || running.www.isDone) && (running.after == null || running.after.done);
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
