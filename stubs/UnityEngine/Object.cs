// Stand-in for the Unity engine's UnityEngine.Object: names, destroyed objects that compare equal to
// null, Destroy at the end of the frame, Instantiate as a deep copy of a GameObject tree.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = string.Empty;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        static bool isNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            if (isNull(x) || isNull(y))
            {
                return isNull(x) && isNull(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !isNull(exists);
        }

        /// <summary>
        /// This compares references only, so a destroyed object does not Equal null here even
        /// though == says it does; Unity's Equals treats it as null, as == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!isNull(obj))
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject;
            if (go == null)
            {
                go = ((Component)(Object)original).gameObject;
            }
            GameObject clone = EngineLoop.Clone(go, null);
            if (original is GameObject)
            {
                return (T)(Object)clone;
            }
            return (T)(Object)clone.GetComponent(original.GetType());
        }

        public static Object FindObjectOfType(Type type)
        {
            return EngineLoop.FindObjectOfType(type);
        }
    }
}
