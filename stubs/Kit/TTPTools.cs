// Stand-in for the maker's kit (TTPGameKit): its callback delegates and its dialog and node helpers.
// The kit is one library under several names; NORDETIATools and NorvaLin.TTPTools
// derive from this class, so commonCallback and friends are one type under every name.
using System.Collections.Generic;
using UnityEngine;

namespace TTPGameKit
{
    public class TTPTools
    {
        public delegate void commonCallback();
        public delegate void commonCallbackString(string str);
        public delegate void commonCallbackInt(int id);
        public delegate void commonCallbackResource(Vector3 targetPos, int resourceType, int resourceNum);

        static readonly Dictionary<GameObject, GameObject> pooledDialogs = new Dictionary<GameObject, GameObject>();

        protected TTPTools()
        {
        }

        // Clones the dialog prefab under the parent at depth z. The appear animation is drawing only.
        public static GameObject createDialogObject(GameObject parent, GameObject prefab, float z, float appearTime = 0f)
        {
            GameObject go = NGUITools.AddChild(parent, prefab);
            go.transform.localPosition = new Vector3(0, 0, z);
            return go;
        }

        // As createDialogObject, but a dialog made from the same prefab before is shown again.
        public static GameObject createDialogObjectInPool(GameObject parent, GameObject prefab, float z)
        {
            GameObject go;
            if (pooledDialogs.TryGetValue(prefab, out go) && go != null)
            {
                go.SetActive(true);
                return go;
            }
            go = createDialogObject(parent, prefab, z);
            pooledDialogs[prefab] = go;
            return go;
        }

        public static void clearNode(GameObject node)
        {
            foreach (Transform child in node.transform)
            {
                Object.Destroy(child.gameObject);
            }
        }

        // "RRGGBBAA" to a colour.
        public static Color HexToColor(string hex)
        {
            float[] rgba = new float[4];
            for (int i = 0; i < 4; i++)
            {
                rgba[i] = System.Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
            }
            return new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
        }
    }
}
