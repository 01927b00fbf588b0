using UnityEngine;

/// <summary>
/// One product row of the shop: its name, its buy button and the mark of a bought product.
/// </summary>
public class PoserShopElement : MonoBehaviour
{
    public UILabel nameLabel;
    public GameObject boughtMark;
    public UIButton buyButton;
    public string productID = string.Empty;

    int myIndex;
    PoserShop myShop;

    public void Init(PoserShop _shop, int _index, string _productID)
    {
        myShop = _shop;
        myIndex = _index;
        productID = _productID;
        nameLabel.text = _productID;
    }

    public void SetBought(bool _isBought)
    {
        boughtMark.SetActive(_isBought);
        buyButton.isEnabled = _isBought == false;
    }

    /// <summary>
    /// The buy button.
    /// </summary>
    public void OnClickThis()
    {
        myShop.OnClickBuy(myIndex);
    }
}
