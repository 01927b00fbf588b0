// The commerce part of the example scene: the billing manager beside poserMainManager, the shop popup (its
// title and the product row copied for each product), the start menu's login button and sprite and the account popup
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

        Add<UILabel>(Child("ButtonLogin", m.startMenu.gameObject)).text = "Sign in: OnClickLogin";
        PoserSelectAccount account = m.selectAccountPopup;
        // over the start page the popup sits below its title
        account.startPopupPosition = new Vector3(0f, -120f, 0f);
        account.accountButtons = new PoserStartMenuButton[3];
        for (int i = 0; i < account.accountButtons.Length; i++)
        {
            account.accountButtons[i] = Add<PoserStartMenuButton>(Child("AccountButton" + i, account.gameObject));
            Fill(account.accountButtons[i]);
        }
    }
}
