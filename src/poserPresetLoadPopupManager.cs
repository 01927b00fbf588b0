/*
 * Hand-pose preset popup. Slots are built once from a prefab under a grid and refreshed on later
 * opens. For users who have not purchased, a slot's lock state comes from its index and the
 * ad-reward free time, and a countdown label shows that time. Selecting a slot marks it, and the
 * hand pose is applied to the main manager only when the slot is neither locked nor pro-only.
 */
using UnityEngine;
using System.Collections.Generic;

public class poserPresetLoadPopupManager : MonoBehaviour
{
    public UIGrid GridController;
    public UILabel labelPurchase;
    public UILabel labelDesc;
    public UILabel labelTitle;
    public UILabel labelClosePopup;
    public UILabel labelWatchAds;


    public int curSelectedIndex;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	/// <summary>
	/// Runs at the physics rate. With 125.7 seconds left the label shows 02:05; with no time left
	/// it shows localized string 146. Purchasing users see no change.
	/// </summary>
	void FixedUpdate ()
    {
        if (poserMainManager.instance.IsPurchaseUser() == false)
        {
            float fTime = poserMainManager.instance.FreeModeRemainTime_ShoeProp();

            if(fTime > 0.0f)
            {
                int min = ((int)fTime) / 60;
                int sec = ((int)fTime) % 60;

                labelWatchAds.text = string.Format("{0:00}:{1:00}", min, sec);
            }
            else
            {
                labelWatchAds.text = poserMainManager.instance.GetXmlString(146);
            }
        }
        else
        {
            
        }
    }

    public void OnClickWatchAds()
    {
        // While free time is still running, no ad starts; the list is refreshed instead so the
        // slots show their unlocked state.
        if (poserMainManager.instance.FreeModeRemainTime_ShoeProp() <= 0)
        {
            poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_ShoeProps);
        }
        else
        {
            RefreshListOnly();
        }
    }

    public void RefreshListOnly()
    {
        for (int i = 0; i < myPoseList.Count; i++)
        {
            bool isLock = false;
            bool isProOnly = false;

            if (poserMainManager.instance.IsPurchaseUser() == false)
            {
                labelWatchAds.gameObject.SetActive(true);

                // Slots 0 to 3 are free, 4 to 9 are locked, and 10 and above are locked and
                // pro-only. For example, slot 7 with no free time left is locked.
                if (i <= 3)
                    isLock = false;
                else if (3 < i && i < 10)
                {
                    isLock = true;
                    isProOnly = false;
                }
                else
                {
                    isProOnly = true;
                    isLock = true;
                }

                // Active free time clears the lock but not the pro-only flag, so slots from 10 up
                // still cannot be applied.
                if(poserMainManager.instance.FreeModeRemainTime_ShoeProp() > 0.0f)
                {
                    isLock = false;
                }

                labelPurchase.gameObject.SetActive(true);
            }
            else
            {
                labelPurchase.gameObject.SetActive(false);
                labelWatchAds.gameObject.SetActive(false);
            }

            // Existing slots are re-initialised in place; no objects are created and the grid is
            // not repositioned.
            myPoseList[i].Init(gameObject, i, isLock, 0, isProOnly);
        }
    }


    /// <summary>
    /// Empty until the first Init; OpenPopup uses its count to choose between a full build and a
    /// refresh.
    /// </summary>
    public List<PoserUIHandElementConroller> myPoseList = new List<PoserUIHandElementConroller>();

    public void Init()
    {
        for(int i = 0; i < myPoseList.Count; i++)
        {
            // Old slots are destroyed and the list is cleared, so a rebuild starts from no slots
            // at all.
            DestroyObject(myPoseList[i].gameObject);
        }

        myPoseList.Clear();

        GameObject slotPrefab = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;

        for (int i = 0; i < poserMainManager.instance.GetCountHandPreset(); i++)
        {
            GameObject copyObj = GameObject.Instantiate(slotPrefab);

            copyObj.transform.parent = GridController.transform;
            // Reparenting keeps the world scale, so the local scale is reset to keep the prefab's
            // size under the grid.
            copyObj.transform.localScale = Vector3.one;

            bool isLock = false;
            bool isProOnly = false;

            if (poserMainManager.instance.IsPurchaseUser() == false)
            {
                if (i <= 3)
                    isLock = false;
                else if (3 < i && i < 10)
                {
                    isLock = true;
                    isProOnly = false;
                }
                else
                {
                    isProOnly = true;
                    isLock = true;
                }

                if (poserMainManager.instance.FreeModeRemainTime_ShoeProp() > 0.0f)
                {
                    isLock = false;
                }

                labelPurchase.gameObject.SetActive(true);
                labelWatchAds.gameObject.SetActive(true);
            }
            else
            {
                labelWatchAds.gameObject.SetActive(false);
                labelPurchase.gameObject.SetActive(false);
            }
  
            copyObj.GetComponent<PoserUIHandElementConroller>().Init(gameObject, i, isLock, 0, isProOnly);

            myPoseList.Add(copyObj.GetComponent<PoserUIHandElementConroller>());
        }

        GridController.Reposition();
    }

    public void OpenPopup(int curHandSide, int curHandPoseSelected)
    {
        gameObject.SetActive(true);

        // 처음 접근시 Init()
        if (myPoseList.Count == 0)
            Init();
        else {
            RefreshListOnly();
        }

        if (curHandSide == 0)
            labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(29);
        else
            labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(30);

        // The incoming selection is re-applied on open, so a locked or pro-only index is marked
        // but not applied.
        SelectItem(curHandPoseSelected);
        curSelectedIndex = curHandPoseSelected;
    }

    public void RefreshList()
    {
        Init();
    }

    public void SelectItem(int _index)
    {
        for(int i = 0; i < myPoseList.Count; i++)
        {
            if(myPoseList[i].myIndex == _index)
            {
                myPoseList[i].SetSelect(true);
                if(!myPoseList[i].isLock && !myPoseList[i].isProOnly)
                    poserMainManager.instance.SetHandPose(_index);
            }
            else
                myPoseList[i].SetSelect(false);
        }
    }

    public void onClickClose()
    {
        poserMainManager.instance.CloseHandPresetPopup();
        gameObject.SetActive(false);
    }
}
