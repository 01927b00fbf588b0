/*
 * Shows or hides a group of skirt-physics buttons and passes their clicks on to poserMainManager.
 * ShowAll activates every assigned button and sets the two toggles from the state the caller
 * passes in. After a pause or drag click, the matching toggle is set again from the manager's
 * state rather than flipped here, so the display follows what the manager holds.
 */
using UnityEngine;

/// <summary>
/// The skirt-physics buttons (pause/resume, drag mode, reset), shown while the selected costume
/// model has skirt physics on.
/// </summary>
public class UISkirtGroupManager : MonoBehaviour
{
    public GameObject[] myButtons;
    public poserToggleButtonController togglePause;
    public poserToggleButtonController toggleDragMode;

    public void ShowAll(bool _bPaused, bool _bDragMode)
    {
        SetVisible(true);
        if (togglePause != null)
        {
            togglePause.SetToggle_Force(_bPaused);
        }
        if (toggleDragMode != null)
        {
            toggleDragMode.SetToggle_Force(_bDragMode);
        }
    }

    public void HideAll()
    {
        SetVisible(false);
    }

    private void SetVisible(bool _bOn)
    {
        if (myButtons == null)
        {
            return;
        }
        for (int i = 0; i < myButtons.Length; i++)
        {
            if (myButtons[i] != null)
            {
                myButtons[i].SetActive(_bOn);
            }
        }
    }

    public void OnClickPause()
    {
        // The pause toggle is refreshed only when the manager reports that the pause or resume
        // took effect; otherwise it keeps its current look.
        if (poserMainManager.instance.ToggleSkirtPhysicsPauseResume() && togglePause != null)
        {
            togglePause.SetToggle_Force(poserMainManager.instance.curSelectedModel.skirtPhysicsPaused);
        }
    }

    public void OnClickDragMode()
    {
        poserMainManager.instance.OnClickSkirtDragButton();
        if (toggleDragMode != null)
        {
            toggleDragMode.SetToggle_Force(poserMainManager.instance.skirtDragModeOn);
        }
    }

    public void OnClickReset()
    {
        poserMainManager.instance.ResetSkirtPhysics();
    }
}
