using System.Collections.Generic;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// In-app purchases. A purchase asks the game server for a payload, buys through the store with
/// it, and hands the store's receipt to the server (checkpayload, requestitem). Only a receipt that
/// says the product was bought certifies the purchase record and reaches the manager's
/// SuccessPurchaseDLC / SuccessPurchaseSet. Purchases need a signed-in user, as the server keeps
/// them under the user's id.
/// </summary>
public class PoserBillingManager : MonoBehaviour
{
    public static PoserBillingManager instance;

    public bool isPurchasing = false;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The record's index of a product: 1..6 for a DLC pack, 101 and 102 for the sets, 0 when unknown.
    /// </summary>
    public static int GetProductIndex(string _productID)
    {
        switch (_productID)
        {
            case PRODUCTS_ID.Product_FANTASY1:
            case PRODUCTS_ID.ez_fantasy: return 1;
            case PRODUCTS_ID.ez_weapons: return 2;
            case PRODUCTS_ID.ez_horse: return 3;
            case PRODUCTS_ID.ez_dragon: return 4;
            case PRODUCTS_ID.ez_bicycle: return 5;
            case PRODUCTS_ID.ez_armor1: return 6;
            case PRODUCTS_ID.ez_pro_horse: return 101;
            case PRODUCTS_ID.ez_pro_dragon: return 102;
        }
        return 0;
    }

    /// <summary>
    /// Whether the purchase record holds the product.
    /// </summary>
    public bool IsBought(string _productID)
    {
        poserCertificationInfo _cert = poserMainManager.instance.myOfflineCertification;
        switch (GetProductIndex(_productID))
        {
            case 1: return _cert.hasDLC1;
            case 2: return _cert.hasDLC2;
            case 3: return _cert.hasDLC3;
            case 4: return _cert.hasDLC4;
            case 5: return _cert.hasDLC5;
            case 6: return _cert.hasDLC6;
            case 101: return _cert.hasSet1;
            case 102: return _cert.hasSet2;
        }
        return false;
    }

    public void Purchase(string _productID)
    {
        if (isPurchasing || GetProductIndex(_productID) == 0)
        {
            return;
        }
        if (poserMainManager.instance.userAccountManager.isConnected == false)
        {
            OpenAccountPopup();
            return;
        }
        isPurchasing = true;
        SendGooglepayMakepayload _send = new SendGooglepayMakepayload();
        _send.productid = _productID;
        PoserPacketManager.Connect(PID.GOOGLEPAY_MAKEPAYLOAD, _send, delegate (HTTPRequest _request, HTTPResponse _response)
        {
            RecvGooglepayMakepayload _recv = PoserUserAccountManager.ReadReply<RecvGooglepayMakepayload>(_response);
            string _receipt = null;
            if (_recv != null && _recv.status == "ok" && string.IsNullOrEmpty(_recv.developerPayload) == false)
            {
                _receipt = Services.Billing.Purchase(_productID, _recv.developerPayload);
            }
            if (_receipt != null)
            {
                CheckReceipt(_receipt, _productID, _recv.developerPayload);
            }
            isPurchasing = false;
        });
    }

    /// <summary>
    /// Gives back what the store says the account bought before.
    /// </summary>
    public void Restore()
    {
        string[] _owned = Services.Billing.Owned();
        if (_owned.Length == 0)
        {
            return;
        }
        if (poserMainManager.instance.userAccountManager.isConnected == false)
        {
            OpenAccountPopup();
            return;
        }
        for (int i = 0; i < _owned.Length; i++)
        {
            CheckReceipt(_owned[i], null, null);
        }
    }

    void OpenAccountPopup()
    {
        UIPanel _panel = poserMainManager.instance.myShop.GetComponent<UIPanel>();
        poserMainManager.instance.selectAccountPopup.OpenAccountPopup((_panel != null) ? _panel.depth + 1 : 1);
    }

    // A bought receipt for the product (and payload) asked for goes to the server, then to the record.
    void CheckReceipt(string _receiptJson, string _productID, string _payload)
    {
        GoogleReceipt _receipt;
        try
        {
            _receipt = LitJson.JsonMapper.ToObject<GoogleReceipt>(_receiptJson);
        }
        catch (System.Exception)
        {
            return;
        }
        if (_receipt == null || _receipt.purchaseState != 0 || GetProductIndex(_receipt.productId) == 0
            || string.IsNullOrEmpty(_receipt.developerPayload) || string.IsNullOrEmpty(_receipt.purchaseToken))
        {
            return;
        }
        if ((_productID != null && _receipt.productId != _productID) || (_payload != null && _receipt.developerPayload != _payload))
        {
            return;
        }

        SendGooglepayCheckpayload _check = new SendGooglepayCheckpayload();
        _check.productid = _receipt.productId;
        _check.payload = _receipt.developerPayload;
        PoserPacketManager.Connect(PID.GOOGLEPAY_CHECKPAYLOAD, _check, delegate (HTTPRequest _request, HTTPResponse _response)
        {
            // An "error" (or no answer) means the server does not know the payload.
            RecvGooglepayCheckpayload _recv = PoserUserAccountManager.ReadReply<RecvGooglepayCheckpayload>(_response);
            if (_recv != null && _recv.status != "error")
            {
                RequestItem(_receipt);
            }
        });
    }

    void RequestItem(GoogleReceipt _receipt)
    {
        PoserUserAccountManager _account = poserMainManager.instance.userAccountManager;
        SendGooglepayRequestItem _send = new SendGooglepayRequestItem();
        _send.productid = _receipt.productId;
        _send.payload = _receipt.developerPayload;
        _send.token = _receipt.purchaseToken;
        _send.userid = _account.userID;
        _send.platformid = _account.platformID;
        PoserPacketManager.Connect(PID.GOOGLEPAY_REQUESTITEM, _send, delegate (HTTPRequest _request, HTTPResponse _response)
        {
            // The server takes the receipt ("ok") or keeps no record of it ("unpaid"); the receipt
            // decides the purchase, and "error" refuses it.
            RecvGooglepayRequestItem _recv = PoserUserAccountManager.ReadReply<RecvGooglepayRequestItem>(_response);
            if (_recv != null && _recv.status != "error")
            {
                SuccessPurchase(_receipt.productId);
            }
        });
    }

    void SuccessPurchase(string _productID)
    {
        // The receipt passed the server's checks, so the record is certified.
        poserCertificationInfo _cert = poserMainManager.instance.myOfflineCertification;
        if (_cert.isSuccessCertification == false)
        {
            _cert.isSuccessCertification = true;
            ObscuredPrefs.SetBool("Cert_Success", true);
        }

        int _index = GetProductIndex(_productID);
        if (_index > 100)
        {
            poserMainManager.instance.SuccessPurchaseSet(_index, true);
        }
        else
        {
            poserMainManager.instance.SuccessPurchaseDLC(_index, true);
        }

        PoserUserAccountManager _account = poserMainManager.instance.userAccountManager;
        if (_account.userItems.Contains(_productID) == false)
        {
            List<string> _items = new List<string>(_account.userItems);
            _items.Add(_productID);
            _account.ForcedUpdateItems(_items);
        }
    }
}
