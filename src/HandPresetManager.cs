using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hand-pose presets of one body type, one child object each.
/// </summary>
public class HandPresetManager : MonoBehaviour
{
    public List<poserFingerPresetController> myHandPoses = new List<poserFingerPresetController>();

    void Awake()
    {
        CollectPoses();
    }

    public poserFingerPresetController GetHandPose(int _handIndex)
    {
        CollectPoses();
        if (_handIndex < 0 || _handIndex >= myHandPoses.Count)
        {
            return null;
        }
        return myHandPoses[_handIndex];
    }

    public int GetCount()
    {
        CollectPoses();
        return myHandPoses.Count;
    }

    // A list filled in the Inspector is kept; otherwise the direct children are taken, in sibling order.
    private void CollectPoses()
    {
        if (myHandPoses.Count > 0)
        {
            return;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            poserFingerPresetController pose = transform.GetChild(i).GetComponent<poserFingerPresetController>();
            if (pose != null)
            {
                myHandPoses.Add(pose);
            }
        }
    }
}
