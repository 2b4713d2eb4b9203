// Stand-in for the Unity engine's GameObject: components, active state and lookup by name or "/" path.
// A placeholder (a blank stand-in for a scene node or prefab whose content is not written) answers
// GetComponent<T>() by adding T when neither it nor another of its kind is there, as the real prefab would have held it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformInternal;
        internal bool activeSelfInternal = true;
        // A prefab asset: it is outside the scene and runs no lifecycle; its clones do.
        internal bool isAsset;
        internal bool isPlaceholder;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformInternal = new Transform();
            transformInternal.gameObjectInternal = this;
            components.Add(transformInternal);
            EngineLoop.Register(this);
        }

        public Transform transform
        {
            get { return transformInternal; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfInternal; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfInternal)
                {
                    return false;
                }
                Transform parent = transformInternal.parentInternal;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfInternal == value)
            {
                return;
            }
            EngineLoop.ChangeActive(this, () => activeSelfInternal = value);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !components.Exists(c => sameKind(c.GetType(), type)))
            {
                return AddComponent(type);
            }
            return null;
        }

        // A prefab holds one component of a kind: two scripts sharing a base class of their own (a
        // ball's and a bomb's sprite) are not both on it.
        static bool sameKind(Type held, Type asked)
        {
            for (Type b = held.BaseType; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component); b = b.BaseType)
            {
                if (b.IsAssignableFrom(asked))
                {
                    return true;
                }
            }
            return false;
        }

        internal List<T> ComponentsOf<T>()
        {
            return components.FindAll(c => !c.destroyed && c is T).ConvertAll(c => (T)(object)c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObjectInternal = this;
            components.Add(component);
            if (isPlaceholder)
            {
                EngineLoop.FillPlaceholders(component);
            }
            EngineLoop.Awaken(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return EngineLoop.Find(name);
        }

        internal void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    EngineLoop.CallMethod(c, methodName, value);
                }
            }
        }
    }
}
