// Stand-in for NGUI (Tasharen Entertainment; not available here): UIWidget, a rectangle of the UI
// with a size and a colour. UI space is described in UIRect.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UIRect
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    // Every widget made, for UICamera.Raycast; dead ones are dropped there.
    internal static readonly List<UIWidget> all = new List<UIWidget>();

    public Color color = new Color(1f, 1f, 1f, 1f);
    /// <summary>Width over height, kept while keepAspectRatio is not Free.</summary>
    public float aspectRatio = 1f;

    protected int mWidth = 100;
    protected int mHeight = 100;
    AspectRatioSource mKeep = AspectRatioSource.Free;

    // Instantiate makes its copies through the constructor too.
    public UIWidget() { all.Add(this); }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            if (mKeep == AspectRatioSource.BasedOnWidth && aspectRatio > 0f)
                mHeight = (int)Math.Round(value / aspectRatio);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            if (mKeep == AspectRatioSource.BasedOnHeight)
                mWidth = (int)Math.Round(value * aspectRatio);
        }
    }

    /// <summary>Turning it on records the current width/height as the ratio to keep.</summary>
    public AspectRatioSource keepAspectRatio
    {
        get { return mKeep; }
        set
        {
            mKeep = value;
            if (value != AspectRatioSource.Free && mHeight > 0)
                aspectRatio = mWidth / (float)mHeight;
        }
    }

    /// <summary>A plain widget has no texture.</summary>
    public virtual Texture mainTexture
    {
        get { return null; }
        set { throw new NotSupportedException(GetType().Name + " has no settable mainTexture"); }
    }

    /// <summary>Snaps the position to whole UI units; sprites and textures also take their native size.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
    }

    protected override void OnAnchor(float left, float bottom, float right, float top)
    {
        Vector3 scale;
        UIPosition(transform, out scale);
        mWidth = (int)Math.Round((right - left) / scale.x);
        mHeight = (int)Math.Round((top - bottom) / scale.y);
        SetUIPosition(transform, (left + right) * 0.5f, (bottom + top) * 0.5f);
    }

    /// <summary>The widget's rectangle in UI space (centre pivot).</summary>
    internal void GetUIRect(out float xMin, out float yMin, out float xMax, out float yMax)
    {
        Vector3 scale;
        Vector3 p = UIPosition(transform, out scale);
        float hw = Math.Abs(mWidth * scale.x) * 0.5f;
        float hh = Math.Abs(mHeight * scale.y) * 0.5f;
        xMin = p.x - hw;
        xMax = p.x + hw;
        yMin = p.y - hh;
        yMax = p.y + hh;
    }
}

/// <summary>Stand-in for NGUI's UIBasicSprite: a widget drawn from an image with a native size.</summary>
public abstract class UIBasicSprite : UIWidget
{
    /// <summary>The image's own size, when known.</summary>
    protected abstract bool GetNativeSize(out int w, out int h);

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        int w, h;
        if (GetNativeSize(out w, out h))
        {
            mWidth = w;
            mHeight = h;
            if (keepAspectRatio != AspectRatioSource.Free && h > 0)
                aspectRatio = w / (float)h;
        }
    }
}

/// <summary>Stand-in for NGUI's UISprite: an image named in an atlas.</summary>
public class UISprite : UIBasicSprite
{
    public string spriteName;
    public UIAtlas atlas;

    protected override bool GetNativeSize(out int w, out int h)
    {
        UISpriteData data = atlas != null ? atlas.GetSprite(spriteName) : null;
        w = data != null ? data.width : 0;
        h = data != null ? data.height : 0;
        return data != null;
    }
}

/// <summary>Stand-in for NGUI's UITexture: a widget showing a whole texture.</summary>
public class UITexture : UIBasicSprite
{
    Texture mTexture;

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    protected override bool GetNativeSize(out int w, out int h)
    {
        w = mTexture != null ? mTexture.width : 0;
        h = mTexture != null ? mTexture.height : 0;
        return mTexture != null;
    }
}

/// <summary>Stand-in for NGUI's UILabel: a widget showing text.</summary>
public class UILabel : UIWidget
{
    public string text = "";
}
