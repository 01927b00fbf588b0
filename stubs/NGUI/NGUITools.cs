// Stand-in for NGUI (Tasharen Entertainment; not available here): NGUITools.AddChild.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent: local position zero, no rotation, scale one, the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
