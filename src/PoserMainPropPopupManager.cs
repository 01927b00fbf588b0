using UnityEngine;

/// <summary>
/// The popup listing the props that can be placed in the scene. Its lists come later; here it
/// opens and closes.
/// </summary>
public class PoserMainPropPopupManager : MonoBehaviour
{
    public int curSelectedIndex = -1;

    public void OpenPopup()
    {
        curSelectedIndex = -1;
        gameObject.SetActive(true);
    }

    // redraws the lock marks after free time was granted
    public void RefreshThisCategory()
    {
    }

    public void SelectItem(int _index)
    {
        curSelectedIndex = _index;
    }

    public void onClickClose()
    {
        poserMainManager.instance.ShowUnderMainMenu(true);
        gameObject.SetActive(false);
    }
}
