// Stand-in for the NGUI library's NGUITools: AddChild clones a prefab under a parent with an identity
// local transform and the parent's layer; sound is not played.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = EngineLoop.Clone(prefab, parent == null ? null : parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        if (parent != null)
        {
            go.layer = parent.layer;
        }
        return go;
    }

    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        return null;
    }

    public static Color ApplyPMA(Color c)
    {
        return new Color(c.r * c.a, c.g * c.a, c.b * c.a, c.a);
    }
}
