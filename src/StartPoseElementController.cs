using UnityEngine;

/// <summary>
/// A button of the starting-pose popup: a click starts the new model in pose myIndex.
/// </summary>
public class StartPoseElementController : MonoBehaviour
{
    public int myIndex;

    private poserPopupStartPoseManager myParent;

    public void Init(poserPopupStartPoseManager _parent, int _modelID, int _index)
    {
        myParent = _parent;
        myIndex = _index;
    }

    public void OnClickThis()
    {
        if (myParent != null)
        {
            myParent.OnClickChild(myIndex);
        }
    }
}
