// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: a component belongs to one
// GameObject; a MonoBehaviour has Invoke and coroutines on the virtual clock of EngineLoop.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectInternal;

        public GameObject gameObject
        {
            get { return gameObjectInternal; }
        }

        public Transform transform
        {
            get { return gameObjectInternal.transformInternal; }
        }

        public override string name
        {
            get { return gameObjectInternal.name; }
            set { gameObjectInternal.name = value; }
        }

        public string tag
        {
            get { return gameObjectInternal.tag; }
            set { gameObjectInternal.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObjectInternal.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledInternal = true;
        internal bool awoken;
        internal bool started;
        internal bool enabledCalled;

        public bool enabled
        {
            get { return enabledInternal; }
            set
            {
                if (enabledInternal != value)
                {
                    enabledInternal = value;
                    EngineLoop.UpdateEnabled(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)EngineLoop.CallMethod(this, methodName, null));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Needs a public parameterless constructor here; Unity's CreateInstance has no new()
            // constraint.
            return new T();
        }
    }
}
