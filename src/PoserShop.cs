using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop popup: one row for each product of the store, each with its buy button; a purchase
/// or a restore redraws which of them are bought.
/// </summary>
public class PoserShop : MonoBehaviour
{
    // What the shop sells (Product_FANTASY1 is another id of ez_fantasy's pack).
    public static readonly string[] productIDs =
    {
        PRODUCTS_ID.ez_pro_horse, PRODUCTS_ID.ez_pro_dragon, PRODUCTS_ID.ez_fantasy, PRODUCTS_ID.ez_weapons,
        PRODUCTS_ID.ez_horse, PRODUCTS_ID.ez_dragon, PRODUCTS_ID.ez_bicycle, PRODUCTS_ID.ez_armor1
    };

    public UIGrid productGrid;
    // One row, copied for each product.
    public PoserShopElement productTemplate;
    public List<PoserShopElement> productList = new List<PoserShopElement>();

    public void Open()
    {
        gameObject.SetActive(true);
        if (productList.Count == 0)
        {
            MakeList();
        }
        Refresh();
    }

    void MakeList()
    {
        productTemplate.gameObject.SetActive(false);
        for (int i = 0; i < productIDs.Length; i++)
        {
            GameObject _item = Instantiate(productTemplate.gameObject);
            _item.transform.parent = productGrid.transform;
            _item.name = productIDs[i];
            _item.SetActive(true);
            PoserShopElement _element = _item.GetComponent<PoserShopElement>();
            _element.Init(this, i, productIDs[i]);
            productList.Add(_element);
        }
        productGrid.Reposition();
    }

    void Update()
    {
        // The account popup (a buy while signed out) takes Escape itself.
        if (poserMainManager.instance.selectAccountPopup.gameObject.activeSelf == false)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Close();
            }
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnClickBuy(int _index)
    {
        PoserBillingManager.instance.Purchase(productIDs[_index]);
    }

    /// <summary>
    /// Redraws what is bought after a purchase or a restore.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < productList.Count; i++)
        {
            productList[i].SetBought(PoserBillingManager.instance.IsBought(productList[i].productID));
        }
    }
}
