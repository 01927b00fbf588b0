using UnityEngine;

/// <summary>
/// The popup for the selected hand: hand poses and hand props. Its lists come later; here it
/// opens, closes and records the undo entry for the hand on closing.
/// </summary>
public class PoserHandPoseAndPropPopupManager : MonoBehaviour
{
    public poserModelController curModel;
    // 0 left, 1 right
    public int curHandSide;
    public int curSelectedIndex = -1;

    public void OpenPopup(poserModelController _model, int _handSide)
    {
        curModel = _model;
        curHandSide = _handSide;
        curSelectedIndex = -1;
        setVisible();
    }

    // shown again, e.g. after the finger editor closes
    public void setVisible()
    {
        gameObject.SetActive(true);
    }

    public void RefreshList()
    {
    }

    public void SelectItem(int _index)
    {
        curSelectedIndex = _index;
    }

    public void onClickClose()
    {
        poserMainManager.instance.CloseHandPresetPopup();
        gameObject.SetActive(false);
    }
}
