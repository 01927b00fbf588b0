using UnityEngine;

/// <summary>
/// The shop popup. The products and their purchase come later; here it opens and closes.
/// </summary>
public class PoserShop : MonoBehaviour
{
    public void Open()
    {
        gameObject.SetActive(true);
        Refresh();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    // redraws what is bought after a purchase or a restore
    public void Refresh()
    {
    }
}
