/*
 * Plain holder for four integer anchors, left, right, top and bottom; the four-argument
 * constructor and Set assign them in that same order.
 */
using UnityEngine;

public class AnchorOrig
{
    public int leftAnchor;
    public int rightAnchor;
    public int topAnchor;
    public int bottomAnchor;

    public AnchorOrig() { }

    public AnchorOrig(int left, int right, int top, int bottom)
    {
        leftAnchor = left;
        rightAnchor = right;
        topAnchor = top;
        bottomAnchor = bottom;
    }

    public void Set(int left, int right, int top, int bottom)
    {
        leftAnchor = left;
        rightAnchor = right;
        topAnchor = top;
        bottomAnchor = bottom;
    }
}
