// Stand-in for NGUI (Tasharen Entertainment; not available here): UIAtlas, a set of named sprites,
// and UISpriteData, one sprite's name and size in pixels.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    /// <summary>The sprite of that name, or null.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        foreach (UISpriteData s in spriteList)
        {
            if (s != null && s.name == name)
                return s;
        }
        return null;
    }
}

[Serializable]
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}
