/*
 * Guards two Android features behind runtime permissions: account access leads to the account
 * manager's Connect, and storage access leads to a screenshot. When the permission is already
 * held, CheckPermission runs the action at once. Otherwise it shows a one-button alert whose
 * button asks the system. PermissionGrantedCallback then runs the same action, or the account
 * manager's Dendy path when accounts are refused.
 */
using PartaGames.Android;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class PoserPermissionsAPI : MonoBehaviour
{
    public static readonly string GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";
    public static readonly string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";

    public void CheckPermission(string permission)
    {
        // A permission other than these two does nothing in either branch.
        if (PermissionGranterUnity.IsPermissionGranted(permission) == false)
        {
            if (permission == PoserPermissionsAPI.GET_ACCOUNTS)
            {
                // The dialog title and text come from localized string ids, and pressing the
                // single button goes on to the system request, so the user sees the explanation
                // before the system prompt.
                NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(286), poserMainManager.instance.GetXmlString(296), "OK", RequestAccountsPermission);
            }
            else if (permission == PoserPermissionsAPI.WRITE_EXTERNAL_STORAGE)
            {
                NPBinding.UI.ShowAlertDialogWithSingleButton(poserMainManager.instance.GetXmlString(286), poserMainManager.instance.GetXmlString(243), "OK", RequestStoragePermission);
            }
        }
        else
        {
            if (permission == PoserPermissionsAPI.GET_ACCOUNTS)
            {
                poserMainManager.instance.userAccountManager.Connect();
            }
            else if (permission == PoserPermissionsAPI.WRITE_EXTERNAL_STORAGE)
            {
                poserMainManager.instance.TakeScreenShot();
            }
        }
    }

    /// <summary>
    /// The button name is ignored because the dialog has only one button.
    /// </summary>
    void RequestAccountsPermission(string buttonName)
    {
        RequestPermission(PoserPermissionsAPI.GET_ACCOUNTS);
    }

    void RequestStoragePermission(string buttonName)
    {
        RequestPermission(PoserPermissionsAPI.WRITE_EXTERNAL_STORAGE);
    }

    public void RequestPermission(string permission)
    {
        PermissionGranterUnity.GrantPermission(permission, PermissionGrantedCallback);
    }

    void PermissionGrantedCallback(string permission, bool isGranted)
    {
        if (permission == PoserPermissionsAPI.GET_ACCOUNTS)
        {
            if (isGranted)
            {
                poserMainManager.instance.userAccountManager.Connect();
            }
            else
            {
                poserMainManager.instance.userAccountManager.Dendy();
            }
        }
        else if (permission == PoserPermissionsAPI.WRITE_EXTERNAL_STORAGE)
        {
            if (isGranted)
            {
                poserMainManager.instance.TakeScreenShot();
            }
        }
    }
}
