// Stand-in for the NGUI library's UIRoot: the root of a UI tree; Broadcast sends a message by name to
// every active object under every root.
using System.Linq;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static void Broadcast(string funcName)
    {
        foreach (UIRoot root in EngineLoop.Roots.Select(go => go.GetComponent<UIRoot>()).Where(r => r != null))
        {
            broadcast(root.gameObject, funcName);
        }
    }

    static void broadcast(GameObject go, string funcName)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        go.SendMessage(funcName);
        foreach (Transform child in go.transform)
        {
            broadcast(child.gameObject, funcName);
        }
    }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        return 1f;
    }
}
