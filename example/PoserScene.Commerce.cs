// The commerce part of the example scene: the billing manager beside poserMainManager, the shop popup (its
// title and the product row copied for each product), the start menu's login sprite and the account popup
// with its three sign-in buttons.
using UnityEngine;

public partial class PoserScene
{
    partial void ConfigureCommerce()
    {
        poserMainManager m = Manager;
        Add<PoserBillingManager>(ManagerObject);

        Add<UILabel>(Child("Title", m.myShop.gameObject)).text = "Shop";
        m.myShop.productTemplate.boughtMark.SetActive(false);

        m.startMenu.loginSprite.spriteName = "Img_PoserUI_Icon_StartingIcon_LogIn_Android";

        PoserSelectAccount account = m.selectAccountPopup;
        account.accountButtons = new PoserStartMenuButton[3];
        for (int i = 0; i < account.accountButtons.Length; i++)
        {
            account.accountButtons[i] = Add<PoserStartMenuButton>(Child("AccountButton" + i, account.gameObject));
            Fill(account.accountButtons[i]);
        }
    }
}
