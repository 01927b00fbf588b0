using UnityEngine;

/// <summary>
/// The model selector popup: new models, animals and vehicles. Its lists come later; here it
/// opens and closes.
/// </summary>
public class poserLoadModelPopupController : MonoBehaviour
{
    // 0 from the main menu, 2 to change the selected model
    public int openMode;
    public int curCategory;

    public void openPopup(int _mode, int _category)
    {
        openMode = _mode;
        curCategory = _category;
        gameObject.SetActive(true);
    }

    // redraws the lock marks after free time was granted
    public void RefreshThisCategory()
    {
    }

    public void closePopup()
    {
        gameObject.SetActive(false);
    }
}
