/*
 * Start-pose picker for one model. OpenPopup gives each child element the popup, the model id and
 * the child's position index. Choosing an index loads the model with that start pose, hides the
 * picker and shows the main menu again.
 */
using UnityEngine;

public class poserPopupStartPoseManager : MonoBehaviour
{
    public int modelID;

    public StartPoseElementController[] myChild;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnClickClose();
        }
	}

    public void OpenPopup(int _modelID)
    {
        modelID = _modelID;

        // Children are looked up only when none were assigned, so an array set in the inspector is
        // kept.
        if(myChild.Length == 0)
        {
            myChild = GetComponentsInChildren<StartPoseElementController>();
        }

        for (int i = 0; i < myChild.Length; i++)
            myChild[i].Init(this, _modelID, i);
    }

    public void OnClickChild(int _index)
    {
        poserMainManager.instance.LoadNewModel(modelID, false, 0, _index, 1);
        gameObject.SetActive(false);
        poserMainManager.instance.ShowUnderMainMenu(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
        poserMainManager.instance.CloseStartingPosePopup();
    }
}
