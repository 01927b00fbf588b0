using UnityEngine;

/// <summary>
/// The popup for what the selected model wears on the head (hair, glasses, hair accessory). Its
/// lists come later; here it opens, and closing records the undo entries of what changed.
/// </summary>
public class poserHeadPropPopupManager : MonoBehaviour
{
    public poserModelController curModel;
    public int curSelectedIndex = -1;

    public void OpenPopup(poserModelController _model)
    {
        curModel = _model;
        curSelectedIndex = -1;
        gameObject.SetActive(true);
    }

    public void SelectItem(int _index)
    {
        curSelectedIndex = _index;
    }

    public void onClickClose()
    {
        poserMainManager.instance.ShowUnderMainMenu(true);
        gameObject.SetActive(false);
        poserMainManager.instance.OnCloseHeadPropPopup();
    }
}
