/*
 * One popup that serves as both a yes/no message box and a DLC download dialog, with
 * bLockClosePopup choosing the mode. When unlocked, Yes, No and Escape hide the popup and report
 * curIndex to the main manager. When locked, downloadDepth tracks the stage: 0 waits for
 * confirmation and 1 is downloading. At stage 1, Update polls progress every frame until the
 * bundle finishes or the user backs out.
 */
using UnityEngine;

public class poserPopupController : MonoBehaviour
{
    public UILabel labelTitle;
    public UILabel labelDesc;
    public UILabel labelYes;
    public UILabel labelNo;

    public int popupType;

    /// <summary>
    /// Holds the caller's popup id in message mode, and the DLC index stored as an int in download
    /// mode.
    /// </summary>
    public int curIndex = -1;

    public bool bLockClosePopup;
    public int downloadDepth;
    public int bundleFullSize;
    public string bundleName = string.Empty;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (bLockClosePopup == false)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnClickNo();
            }
        }
        else
        {
            if (downloadDepth == 1)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    poserMainManager.instance.myAssetBundleManager.StopDownload();
                    this.gameObject.SetActive(false);
                }
                else
                {
                    // Progress is a fraction, scaled by the full size and truncated: 0.25 of 400
                    // gives 100, and 0.999 of 400 gives 399.
                    int downloadedSize = (int)(poserMainManager.instance.myAssetBundleManager.curDownloadProgress * bundleFullSize);

                    labelDesc.text = string.Format(poserMainManager.instance.GetXmlString(396), downloadedSize, bundleFullSize, bundleName);

                    // On success the bundle manager's work is finished, the popup hides and the
                    // main manager's reserved action runs. This happens once, because a hidden
                    // popup no longer updates.
                    if(poserMainManager.instance.myAssetBundleManager.isSuccessDownload == true)
                    {
                        poserMainManager.instance.myAssetBundleManager.workDone();
                        this.gameObject.SetActive(false);

                        poserMainManager.instance.ExcuteReservedAction();
                    }
                }
            }
            else
            {
                // Escape before confirming only hides the popup and sends no report to the main
                // manager.
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
	}

    public void InitDLCDownloadPopup(DLCAssetIndex dlcIndex)
    {
        gameObject.SetActive(true);
        curIndex = (int)dlcIndex;
        downloadDepth = 0;
        bLockClosePopup = true;

        bundleFullSize = poserMainManager.instance.GetBundleSize(dlcIndex);
        bundleName = poserMainManager.instance.GetBundleName(dlcIndex);

        labelTitle.text = poserMainManager.instance.GetXmlString(395);      // 다운로드
        labelDesc.text = string.Format(poserMainManager.instance.GetXmlString(394), bundleFullSize, bundleName);
        labelYes.text = poserMainManager.instance.GetXmlString(395);    // 다운로드
        labelNo.text = poserMainManager.instance.GetXmlString(101);     // 취소하기
    }

    public void InitPopup(int _curPopupIndex, string _title, string _desc,int _popupType)
    {
        bLockClosePopup = false;

        gameObject.SetActive(true);
        curIndex = _curPopupIndex;
        labelTitle.text = _title;
        labelDesc.text = _desc;
        labelYes.text = poserMainManager.instance.GetXmlString(100);
        labelNo.text = poserMainManager.instance.GetXmlString(101);
        popupType = _popupType;
    }

    public void OnClickYes()
    {
        if(bLockClosePopup == false)
        {
            gameObject.SetActive(false);
            poserMainManager.instance.OnPopupMessageYes(curIndex);
        }
        else
        {
            // Yes acts only at depth 0; while a download is running, further presses do nothing.
            if(downloadDepth == 0)
            {
                poserMainManager.instance.myAssetBundleManager.StartDownloadDLC((DLCAssetIndex)curIndex);
                downloadDepth = 1;
            }
        }
    }

    public void OnClickNo()
    {
        if (bLockClosePopup == false)
        {
            gameObject.SetActive(false);
            poserMainManager.instance.OnPopupMessageNo(curIndex);
        }
        else
        {
            // No during a download cancels it; before confirmation it only hides the popup.
            if (downloadDepth == 1)
            {
                gameObject.SetActive(false);
                poserMainManager.instance.myAssetBundleManager.StopDownload();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
