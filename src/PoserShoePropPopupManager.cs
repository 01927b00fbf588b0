/*
 * Runs a popup grid of eleven shoe slots for a target model, built on first open and reused after.
 * Each slot is marked locked or pro-only from the purchase state and the free time left, both read
 * from poserMainManager. A chosen open slot is sent to the manager, and the manager is told again
 * when the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class poserShoePropPopupManager : MonoBehaviour {
	
	public UIGrid GridController;
	public UILabel labelPurchase;
	public UILabel labelDesc;
	public UILabel labelTitle;
	public UILabel labelClosePopup;
	public UILabel labelAccept;
	public int curSelectedTap = -1;
	public int curSelectedIndex = -1;

	public UIScrollView scrollMain;

	public bool bChangeThisPopup = false;

	public List<PoserUIHandElementConroller> myPropList = new List<PoserUIHandElementConroller>();
	int curSelectedModelID = 0;
	private bool isRefresh;

	public bool reserveRefresh = false;
	public poserModelController targetModel;
	public UILabel labelWatchAds;

	/// <summary>
	/// Seconds of free shoe-prop time left, read fresh on every access; IsLock, the countdown and
	/// OnClickVideoAds all branch on it being above zero.
	/// </summary>
	private float remainTime
	{
		get
		{
			return poserMainManager.instance.FreeModeRemainTime_ShoeProp();
		}
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
		if ( Input.GetKeyUp(KeyCode.Escape))
		{
			onClickClose();
		}
	}

	void FixedUpdate()
	{
		if ( !poserMainManager.instance.IsPurchaseUser())
		{
			if ( remainTime > 0 )
			{
				float tempF = (remainTime);
				// The float is cast before dividing, so 125.7 seconds gives 125, then 2 minutes
				// and 5 seconds, shown as 02:05.
				int nMin = (int)tempF / 60;
				int nSecond = ((int)tempF) % 60;
				labelWatchAds.text = string.Format("{0:00}:{1:00}", nMin ,nSecond);
			}
			else
			{
				labelWatchAds.text = poserMainManager.instance.GetXmlString(146);

			}
		}
	}

	public void OnClickVideoAds()
	{
		// With no free time left an ad is started; otherwise the slots are only re-marked, since
		// IsLock unlocks everything while time remains.
		if ( remainTime <= 0 )
			poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_ShoeProps);
		else
			RefreshThisCategory();
	}

	void LateUpdate()
	{
		// Grid layout and scroll reset wait for the end of the frame once reserveRefresh is set,
		// and the flag is cleared so each request runs once.
		if ( reserveRefresh )
		{
			GridController.Reposition();
			scrollMain.ResetPosition();
			reserveRefresh = false;
		}
	}
	
	/// <summary>
	/// Purchasers and users with free time see nothing locked; otherwise only indices 0 and 1 stay
	/// open, so index 2 and up are locked.
	/// </summary>
	bool IsLock( int _index )
	{
		if ( poserMainManager.instance.IsPurchaseUser() )
		{
			return false;
		}
		if ( remainTime > 0)
		{
			return false;
		}

		if ( _index > 1 )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Independent of free time: for non-purchasers, indices 9 and 10 of the eleven slots are
	/// pro-only even while free time remains.
	/// </summary>
	bool IsProOnly( int _index )
	{
		if ( poserMainManager.instance.IsPurchaseUser() )
		{
			return false;
		}

		if ( _index > 8 )
		{
			return true;
		}
		return false;
	}

	void RefreshSlot()
	{
		for( int i = 0; i < myPropList.Count; ++ i)
		{
			bool isLock = IsLock(i);
			bool isProOnly = IsProOnly(i);
			myPropList[i].Refresh( isLock, isProOnly);
		}
	}

	/// <summary>
	/// Sets only label visibility; the ad countdown label is hidden for every user here, whereas
	/// OpenPopup shows it to non-purchasers.
	/// </summary>
	public void Init( int _selectID= 0 )
	{
		if ( poserMainManager.instance.IsPurchaseUser() )
		{
			labelPurchase.gameObject.SetActive(false);
			labelWatchAds.gameObject.SetActive(false);
		}
		else
		{
			labelPurchase.gameObject.SetActive(true);
			labelWatchAds.gameObject.SetActive(false);
		}
	}

	public void OpenPopup( poserModelController _targetModel )
	{
		isRefresh = true;
		poserMainManager.instance.ShowUnderMainMenu(false);
		targetModel = _targetModel;
		this.gameObject.SetActive(true);
		bChangeThisPopup = false;

		// Slots are created only on the first open, so a change to the count or icon takes effect
		// only on a fresh instance.
		if ( myPropList.Count == 0 )
		{
			int nCount = 11;
			string iconName = string.Empty;
			
			iconName = "Img_PoserUI_Icon_Prop_shoe";
			
			GameObject slotPrefab = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;
			for ( int i = 0; i < nCount; ++i)
			{
				GameObject go = NGUITools.AddChild(GridController.gameObject, slotPrefab);
				bool isLock = IsLock(i);
				bool isProOnly = IsProOnly(i);
				go.GetComponent<PoserUIHandElementConroller>().InitPropElement( this.gameObject, 0, i, isLock, iconName, isProOnly);
				go.GetComponent<PoserUIHandElementConroller>().myType = 6;
				myPropList.Add( go.GetComponent<PoserUIHandElementConroller>());
			}
		}
		scrollMain.ResetPosition();

		// The highlighted slot follows the model's current shoe without applying it, so opening
		// the popup changes nothing by itself.
		curSelectedIndex = _targetModel.myShoeIndex;
		SelectItemOnly(curSelectedIndex);


		if ( poserMainManager.instance.IsPurchaseUser() )
		{
			labelPurchase.gameObject.SetActive(false);
			labelWatchAds.gameObject.SetActive(false);
		}
		else
		{
			labelPurchase.gameObject.SetActive(true);
			labelWatchAds.gameObject.SetActive(true);
		}
	}

	public void RefreshList()
	{
		if ( targetModel == null )
		{
			Init();
			return;
		}
		RefreshSlot();
	}

	public void RefreshThisCategory()
	{
		RefreshSlot();
	}
	
	/// <summary>
	/// Matches on each slot's own myIndex rather than its list position, and only marks selection;
	/// nothing is sent to the manager.
	/// </summary>
	public void SelectItemOnly( int _index )
	{
		curSelectedIndex = _index;
		for( int i = 0; i < myPropList.Count; ++ i)
		{
			if ( myPropList[i].myIndex == _index )
			{
				myPropList[i].SetSelect(true);	
			}
			else
				myPropList[i].SetSelect(false);
		}
	}

	public void SelectItem( int _index )
	{
		// curSelectedIndex is set before the lock check. A locked slot starts the ad flow; a
		// pro-only slot gets no action. The marks are made again first, as free time may have
		// run out (or a purchase come) since the slots were built.
		RefreshSlot();
		curSelectedIndex = _index;
		for( int i = 0; i < myPropList.Count; ++ i)
		{
			if ( myPropList[i].myIndex == _index  )
			{
				if ( !myPropList[i].isLock && !myPropList[i].isProOnly )
				{
					myPropList[i].SetSelect(true);
					poserMainManager.instance.SetChangeShoe(_index);
				}
				else if ( myPropList[i].isLock && !myPropList[i].isProOnly )
				{
					OnClickVideoAds();
				}
			}
			else
				myPropList[i].SetSelect(false);
		}
	}

	public void onClickClose()
	{
		poserMainManager.instance.ShowUnderMainMenu(true);
		this.gameObject.SetActive(false);
		poserMainManager.instance.SetChangeShoeAccept();
	}

	public void onClickAccept()
	{
		if ( curSelectedIndex < 0 )
			return;


	}
}
