using UnityEngine;

/// <summary>
/// A button of the starting-pose popup: a click starts the new model in pose myIndex.
/// </summary>
public class StartPoseElementController : MonoBehaviour
{
    public int modelID;
    public int myIndex;

    private poserPopupStartPoseManager myParent;

    public void Init(poserPopupStartPoseManager _parent, int _modelID, int _index)
    {
        myParent = _parent;
        modelID = _modelID;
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
