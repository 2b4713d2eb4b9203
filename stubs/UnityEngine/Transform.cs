// Stand-in for the Unity engine's Transform: the parent/child hierarchy and local values. World
// position composes the parents' positions and scales (rotation is kept as a value only).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentInternal;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles = Vector3.zero;

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Transform parent
        {
            get { return parentInternal; }
            set
            {
                // As in the engine, the world position is kept when the parent changes.
                Vector3 world = position;
                SetParentKeepLocal(value);
                position = world;
            }
        }

        internal void SetParentKeepLocal(Transform value)
        {
            EngineLoop.ChangeActive(gameObject, () =>
            {
                if (parentInternal != null)
                {
                    parentInternal.children.Remove(this);
                }
                parentInternal = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            });
        }

        Vector3 lossyScale
        {
            get
            {
                Vector3 parentScale = parentInternal == null ? Vector3.one : parentInternal.lossyScale;
                return new Vector3(parentScale.x * localScale.x, parentScale.y * localScale.y, parentScale.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentInternal == null)
                {
                    return localPosition;
                }
                Vector3 parentScale = parentInternal.lossyScale;
                return parentInternal.position + new Vector3(parentScale.x * localPosition.x, parentScale.y * localPosition.y, parentScale.z * localPosition.z);
            }
            set { localPosition = parentInternal == null ? value : parentInternal.InverseTransformPoint(value); }
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 offset = position - this.position;
            Vector3 scale = lossyScale;
            return new Vector3(div(offset.x, scale.x), div(offset.y, scale.y), div(offset.z, scale.z));
        }

        static float div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            Transform node = this;
            foreach (string part in name.Split('/'))
            {
                node = node.children.Find(c => c.gameObject.name == part);
                if (node == null)
                {
                    return null;
                }
            }
            return node;
        }

        // On a placeholder (a scene node or prefab whose content is not written) a direct child the
        // code asks for by name and that is absent is a blank placeholder of that name, as the real
        // node would have held it.
        public Transform FindChild(string name)
        {
            Transform found = Find(name);
            if (found == null && gameObject.isPlaceholder && !name.Contains("/"))
            {
                GameObject go = new GameObject(name);
                go.isPlaceholder = true;
                go.transform.SetParentKeepLocal(this);
                found = go.transform;
            }
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void LookAt(Transform target)
        {
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles = localEulerAngles + eulers;
        }
    }
}
