/*
 * Re-anchors a fixed set of NGUI widgets whenever the screen switches between portrait and
 * landscape or changes size. Start records each widget's original absolute anchor offsets once.
 * Every later layout pass rebuilds the anchors from those originals plus one shared margin, so
 * repeated passes never stack offsets. SetUIRoot picks the orientation branch, sets the UIRoot
 * scaling axis, fills the margin and applies it. A coroutine then polls the screen size every 1.5
 * seconds and calls SetUIRoot when it differs from the size stored at the end of the last pass.
 */
using UnityEngine;
using System.Collections;

public class PoserRotationChecker : MonoBehaviour {
	public UIRoot myRoot;

	/// <summary>
	/// Screen size recorded at the end of the last SetUIRoot pass; CheckForChange compares against
	/// these values to detect a rotation or resize.
	/// </summary>
	public float oldScreenWidth ;
	public float oldScreenHeight;


	//순서대로 보자
	//왼쪽상단
	public UIWidget AnchorLeftTop;
	//오른쪽상단
	public UIWidget AnchorRightTop;	
	//왼쪽하단
	public UIWidget AnchorLeftBottom;
	//오른쪽하단
	public UIWidget AnchorRightBottom;		
	//왼쪽상단버튼그룹
	public UIWidget AnchorLeftTop2;
	//오른쪽상단버튼그룹
	public UIWidget AnchorRightTop2;			
	//왼쪽하단버튼그룹
	public UIWidget AnchorLeftBottom2;	

	public UIWidget AnchorleftBottom3;
	public UIWidget AnchorLeftTop3;
	public UIWidget AnchorRightTop3;


	/// <summary>
	/// Overwritten in Start from the runtime platform, so any inspector value is lost; it selects
	/// the iPhone values in ADPixel and the tall-screen margins in SetUIRoot and SetPurchaseUser.
	/// </summary>
	public bool bIPhoneMode = false;
	bool bIphoneSuperWide =false;

	/// <summary>
	/// Original absolute anchor offsets captured once in Start; each layout pass starts from these,
	/// not from the widget's current anchors, so margins are never applied twice.
	/// </summary>
	AnchorOrig leftTopOrig;
	AnchorOrig rightTopOrig;
	AnchorOrig leftBottomOrig;
	AnchorOrig RightBottomOrig;

	AnchorOrig leftTopOrig2;
	AnchorOrig rightTopOrig2;
	AnchorOrig leftBottomOrig2;
	AnchorOrig leftBottomOrig3;

	AnchorOrig LeftTopOrig3;
	AnchorOrig RightTopOrig3;

	public GameObject RePositionGroup;
	public GameObject screen_rotButton;
	public UISprite screen_rotSprite;

	/// <summary>
	/// Set only at the end of Start; SetUIRoot and SetPurchaseUser return at once while it is
	/// false, because the original offsets may not be captured yet.
	/// </summary>
	private bool _isInit;
    public UILabel debugLabel;
    /// <summary>
    /// Virtual resolution given to the UIRoot along the fitted axis; ADPixel only knows 720 and
    /// 960, and any other value gives a zero bottom margin.
    /// </summary>
    public int DPICurrent = 720;  

    /// <summary>
    /// Shared offset added to every anchor in the current pass; each branch sets all four values
    /// before applying them, so one orientation's margin never carries into the next.
    /// </summary>
    AnchorOrig margin = new AnchorOrig();


        


    /// <summary>
    /// Computed in Start; it only affects the non-iPhone values in ADPixel.
    /// </summary>
    public bool _hasNotch = false;
    /// <summary>
    /// Set to true by the polling coroutine after a size change triggers a relayout; this class
    /// never resets it.
    /// </summary>
    public bool isScreenChange = false;
	void Awake ()
	{
		// The component is expected on the same GameObject as the UIRoot it drives.
		myRoot = GetComponent<UIRoot>();
	}


	// Use this for initialization
	void Start ()
	{
        // A notch is assumed when the system display height differs from the application's screen
        // height, or when the display is more than twice as tall as wide; for example, a 1080x2400
        // display gives 1200 > 1080, so _hasNotch becomes true.
        _hasNotch = false;
        if (Display.main.systemHeight != Screen.height)
            _hasNotch = true;
        else if (Display.main.systemHeight *0.5f> Display.main.systemWidth)
            _hasNotch = true;

        // Capture must run before any layout pass, because SetAnchorPotrait and SetAnchorLandscape
        // read these originals; the widgets' inspector anchors must therefore be in their
        // unmargined state when Start runs.
        leftTopOrig = SetOrig(AnchorLeftTop);
        rightTopOrig = SetOrig(AnchorRightTop);
        leftBottomOrig = SetOrig(AnchorLeftBottom);
        RightBottomOrig = SetOrig(AnchorRightBottom);

        leftTopOrig2 = SetOrig(AnchorLeftTop2);
        rightTopOrig2 = SetOrig(AnchorRightTop2);
        leftBottomOrig2 = SetOrig(AnchorLeftBottom2);
        leftBottomOrig3 = SetOrig(AnchorleftBottom3);

        LeftTopOrig3 = SetOrig(AnchorLeftTop3);
        RightTopOrig3 = SetOrig(AnchorRightTop3);

        bIPhoneMode = ( Application.platform == RuntimePlatform.IPhonePlayer) ? true : false ;

        // Forces portrait at startup and shows the lock icon on the rotate button.
        LockPortrait();
        // _isInit is still false here, so this call returns without doing anything; the first real
        // layout comes from CheckForChange 1.5 seconds later.
        SetUIRoot();
		StartCoroutine(CheckForChange());	
        _isInit = true;
    }

	/// <summary>
	/// Copies the widget's four absolute anchor offsets into a new AnchorOrig in left, right, top,
	/// bottom order.
	/// </summary>
	AnchorOrig SetOrig( UIWidget widget)
	{
		return new AnchorOrig( widget.leftAnchor.absolute , 
							widget.rightAnchor.absolute , 
							widget.topAnchor.absolute , 
							widget.bottomAnchor.absolute );
	}

	void Update()
	{
    }





    /// <summary>
    /// Runs for the lifetime of the component. After a first wait, one forced layout and a second
    /// wait, the inner while loop never exits. From then on it checks every 1.5 seconds whether
    /// Screen.width or Screen.height differs from the values SetUIRoot last recorded, and relays
    /// out when they do.
    /// </summary>
    IEnumerator CheckForChange()
	{		
         yield return new WaitForSeconds(1.5f);
         // This is the first pass that actually applies layout, since _isInit became true at the
         // end of Start.
         SetUIRoot();
         yield return new WaitForSeconds(1.5f);
                
        for ( int i=0;i<3;i++)
        {
			while(true)
			{
				if(oldScreenWidth != Screen.width || oldScreenHeight != Screen.height)
				{
					SetUIRoot();
					isScreenChange = true;					
				}
				yield return new WaitForSeconds(1.5f);
			}
		}
	}




	/// <summary>
	/// Bottom margin reserved in portrait for non-purchasing users, chosen by platform, notch and
	/// DPICurrent. For example, a non-iPhone with a notch at DPICurrent 720 returns 155, and an
	/// iPhone at 960 returns 170. Any DPICurrent other than 720 or 960 falls through to 0.
	/// </summary>
	int ADPixel()
	{
        if (!bIPhoneMode)
        {
            if(_hasNotch)
            {
                if (DPICurrent == 720) return 155;
                if (DPICurrent == 960) return 210;
            }
            else
            {
                if (DPICurrent == 720) return 120;
                if (DPICurrent == 960) return 150;
            }
        }
        else
        {
            if (DPICurrent == 720) return 110;
            if (DPICurrent == 960) return 170;
        }
		return 0;
	}

	/// <summary>
	/// Requests the orientation up to three times, each time waiting until Screen.orientation
	/// differs from the last seen value and then half a second more. If the device is already in
	/// the requested orientation, the first wait lasts until something else changes the
	/// orientation.
	/// </summary>
	IEnumerator ForceAndOrientation(ScreenOrientation orientation) 
	{
		ScreenOrientation prev = Screen.orientation;
		for (int i=0; i<3; i++) 
		{
			Screen.orientation = orientation;
			yield return new WaitWhile(() => prev == Screen.orientation);
			prev = Screen.orientation;
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Each lock method sets the orientation and swaps the rotate button's icon; MakePixelPerfect
	/// resizes the sprite to the new sprite's native size.
	/// </summary>
	public void LockPortrait()
	{				
		Screen.orientation = ScreenOrientation.Portrait;
		screen_rotSprite.spriteName = "Img_PoserUI_Icon_CellphoneRotateLock01";
		screen_rotSprite.MakePixelPerfect();
	}
	public void LockLandscapeLeft()
	{
         Screen.orientation = ScreenOrientation.LandscapeLeft;
		screen_rotSprite.spriteName = "Img_PoserUI_Icon_CellphoneRotateEnable01";
		screen_rotSprite.MakePixelPerfect();
	}
	public void LockLandscapeRight()
	{
        Screen.orientation = ScreenOrientation.LandscapeRight;
		screen_rotSprite.spriteName = "Img_PoserUI_Icon_CellphoneRotateLock01";
		screen_rotSprite.MakePixelPerfect();
	}

	/// <summary>
	/// Reapplies portrait anchoring to all widgets in any orientation, using either the tall-iPhone
	/// margins or none, and without ADPixel's bottom margin. On iPhone it also enables
	/// auto-rotation, and later rotations are then handled by CheckForChange's polling.
	/// </summary>
	public void SetPurchaseUser()
	{
		if(!_isInit) 		return;		
		// Tall iPhone test is height over width above 2.0; for example, 1125x2436 gives about
		// 2.17, while any landscape size gives less than 1 and so a zero margin.
		if (bIPhoneMode && Screen.height/(float)Screen.width > 2.0f )
		{
			margin.Set(20, 20, 80, 80);
		}
		else
		{
			margin.Set(0, 0, 0, 0);
		}


        if (bIPhoneMode)
        {
            Screen.orientation = ScreenOrientation.AutoRotation;

        }
            
        SetAnchorPotrait(leftTopOrig, AnchorLeftTop, true, true);
        SetAnchorPotrait(rightTopOrig, AnchorRightTop, false, true);
        SetAnchorPotrait(leftBottomOrig, AnchorLeftBottom, true, false);
        SetAnchorPotrait(RightBottomOrig, AnchorRightBottom, false, false);

        SetAnchorPotrait(leftTopOrig2, AnchorLeftTop2, true, true);
        SetAnchorPotrait(rightTopOrig2, AnchorRightTop2, false, true);
        SetAnchorPotrait(leftBottomOrig2, AnchorLeftBottom2, true, false);


        SetAnchorPotrait(leftBottomOrig3, AnchorleftBottom3, true, false);
        SetAnchorPotrait(LeftTopOrig3, AnchorLeftTop3, true, true);
        SetAnchorPotrait(RightTopOrig3, AnchorRightTop3, false, true);
    }


    /// <summary>
    /// Lays out the UI for the current orientation; only width &lt; height counts as portrait, so a
    /// square screen takes the landscape branch. The size stored at the end is what stops
    /// CheckForChange from relaying out on every poll.
    /// </summary>
    public void SetUIRoot ()
	{	

		if(!_isInit) 		return;
    
            

		//--------------------Potrait------------------------------
		if (Screen.width < Screen.height)
		{
			// Purchasing users get no bottom margin; everyone else gets ADPixel() at the bottom.
			bool purchase = poserMainManager.instance.IsPurchaseUser();
			if( purchase)
			{
				margin.Set(0, 0, 0, 0);
			}
			else
			{
				margin.Set(0, 0, 0,ADPixel());
			}

			// In portrait the UIRoot scales content so the screen width maps to DPICurrent virtual
			// pixels, and the height varies with aspect ratio.
			myRoot.fitWidth = true;
            myRoot.manualWidth = DPICurrent;

            
            myRoot.fitHeight = false;

			// Tall iPhone screens replace the margin with side and top insets, and the ad margin
			// grows by 20; for example, 110 + 20 = 130 on an iPhone at DPICurrent 720.
			if (bIPhoneMode && Screen.height/(float)Screen.width > 2.0f )
			{
				if (!purchase)
				{
					margin.Set(10, 10, 80,  ADPixel() + 20);	
				}
				else
				{					
					margin.Set(10, 10, 80, 60);				
				}
			}

            SetAnchorPotrait (leftTopOrig, AnchorLeftTop , true,  true);
			SetAnchorPotrait (rightTopOrig ,AnchorRightTop , false, true);
			SetAnchorPotrait (leftBottomOrig , AnchorLeftBottom ,true, false);
			SetAnchorPotrait (RightBottomOrig , AnchorRightBottom,  false , false);


            SetAnchorPotrait(leftTopOrig2, AnchorLeftTop2, true, true);
            SetAnchorPotrait(rightTopOrig2, AnchorRightTop2, false, true);
            SetAnchorPotrait (leftBottomOrig2 , AnchorLeftBottom2, true , false);


            SetAnchorPotrait(leftBottomOrig3, AnchorleftBottom3, true, false);
            SetAnchorPotrait(LeftTopOrig3, AnchorLeftTop3, true, true);
            SetAnchorPotrait(RightTopOrig3, AnchorRightTop3, false, true);

            // Portrait offset for the reposition group; landscape keeps the same x and sets y to
            // 0.
            RePositionGroup.transform.localPosition = new Vector3(15.0f, 180.0f, 0.0f);

            // In portrait the banner is shown only while the start menu is inactive; in landscape
            // it is always hidden.
            if (poserMainManager.instance.startMenu.gameObject.activeSelf == false )
            {
                poserMainManager.instance.myAdManager.ShowBanner(1);
            }
        }
        //--------------------Landscape------------------------------
        else
        {
			// In landscape the height is fixed to DPICurrent virtual pixels instead, and the width
			// varies.
			myRoot.fitHeight = true;
            myRoot.manualHeight = DPICurrent;
			myRoot.fitWidth = false;

            // Wide iPhone screens get large left and right insets; the ratio test mirrors the
            // portrait one with width and height swapped.
            if (bIPhoneMode && Screen.width/(float)Screen.height > 2.0f )
			{
				margin.Set(120, 120, 10, 40);
			}
			else
			{
				margin.Set(0, 0, 0, 0);
			}


            SetAnchorLandscape(leftTopOrig, AnchorLeftTop ,true,  true);
			SetAnchorLandscape(rightTopOrig, AnchorRightTop ,false, true);
            SetAnchorLandscape (leftTopOrig2, AnchorLeftTop2, true, true);
            SetAnchorLandscape (rightTopOrig2, AnchorRightTop2, false, true);
            SetAnchorLandscape (leftBottomOrig, AnchorLeftBottom , true,false);
			SetAnchorLandscape (RightBottomOrig, AnchorRightBottom , false , false);
			SetAnchorLandscape (leftBottomOrig2, AnchorLeftBottom2 , true, false);

            SetAnchorLandscape (leftBottomOrig3, AnchorleftBottom3 ,true, false);
            SetAnchorLandscape (LeftTopOrig3, AnchorLeftTop3, true, true);
            SetAnchorLandscape (RightTopOrig3, AnchorRightTop3, false, true);

			RePositionGroup.transform.localPosition = new Vector3(15.0f,0.0f,0.0f);

            poserMainManager.instance.myAdManager.HideBanner(1);
		}

		// Recorded after the layout so the next poll compares against the size just handled.
		oldScreenWidth = Screen.width;
		oldScreenHeight = Screen.height;
	}

	/// <summary>
	/// Rebuilds one widget's anchors from its original offsets. Left-side widgets anchor to the
	/// parent's left edge (relative 0) and move right by margin.leftAnchor; right-side ones anchor
	/// to the right edge (relative 1) and move left by margin.rightAnchor. Top widgets anchor to
	/// the top and move down by margin.topAnchor; bottom ones anchor to the bottom and move up by
	/// margin.bottomAnchor. For example, orig.leftAnchor 10 with margin.leftAnchor 20 gives 30.
	/// </summary>
	void SetAnchorPotrait(AnchorOrig orig , UIWidget widget , bool isLeft, bool isTop , bool isCenter = false)
	{
		widget.leftAnchor.relative = (isLeft) ? 0 : 1;
		widget.leftAnchor.absolute = (isLeft) ? (orig.leftAnchor + margin.leftAnchor) : (orig.leftAnchor - margin.rightAnchor);
		
		widget.rightAnchor.relative = (isLeft) ? 0 : 1;
		widget.rightAnchor.absolute = (isLeft) ? (orig.rightAnchor + margin.leftAnchor) : (orig.rightAnchor - margin.rightAnchor);
		
		// isCenter keeps the same vertical offsets but anchors both vertical edges to the parent's
		// vertical middle.
		if (!isCenter)
		{
			widget.bottomAnchor.relative = (isTop) ? 1 : 0;
			widget.bottomAnchor.absolute = (isTop) ? (orig.bottomAnchor - margin.topAnchor) : (orig.bottomAnchor + margin.bottomAnchor);
			
			widget.topAnchor.relative = (isTop) ? 1 : 0;
			widget.topAnchor.absolute = (isTop) ? (orig.topAnchor - margin.topAnchor) : (orig.topAnchor + margin.bottomAnchor);
		}
		else
		{
			widget.bottomAnchor.relative = 0.5f;
			widget.bottomAnchor.absolute = (isTop) ? (orig.bottomAnchor - margin.topAnchor) : (orig.bottomAnchor + margin.bottomAnchor);
			
			widget.topAnchor.relative = 0.5f;
			widget.topAnchor.absolute = (isTop) ? (orig.topAnchor - margin.topAnchor) : (orig.topAnchor + margin.bottomAnchor);
		}
		
		// Applies the new relative and absolute values to the widget right away.
		widget.ResetAndUpdateAnchors();
	}
	
	/// <summary>
	/// Performs the same computation as SetAnchorPotrait and is called by the landscape branch of
	/// SetUIRoot.
	/// </summary>
	void SetAnchorLandscape(AnchorOrig orig , UIWidget widget , bool isLeft, bool isTop , bool isCenter = false)
	{
		widget.leftAnchor.relative = (isLeft) ? 0 : 1;
		widget.leftAnchor.absolute = (isLeft) ? (orig.leftAnchor + margin.leftAnchor) : (orig.leftAnchor - margin.rightAnchor);
		
		widget.rightAnchor.relative = (isLeft) ? 0 : 1;
		widget.rightAnchor.absolute = (isLeft) ? (orig.rightAnchor + margin.leftAnchor) : (orig.rightAnchor - margin.rightAnchor);
		
		if (!isCenter)
		{
			widget.bottomAnchor.relative = (isTop) ? 1 : 0;
			widget.bottomAnchor.absolute = (isTop) ? (orig.bottomAnchor - margin.topAnchor) : (orig.bottomAnchor + margin.bottomAnchor);
			
			widget.topAnchor.relative = (isTop) ? 1 : 0;
			widget.topAnchor.absolute = (isTop) ? (orig.topAnchor - margin.topAnchor) : (orig.topAnchor + margin.bottomAnchor);
		}
		else
		{
			widget.bottomAnchor.relative = 0.5f;
			widget.bottomAnchor.absolute = (isTop) ? (orig.bottomAnchor - margin.topAnchor) : (orig.bottomAnchor + margin.bottomAnchor);
			
			widget.topAnchor.relative = 0.5f;
			widget.topAnchor.absolute = (isTop) ? (orig.topAnchor - margin.topAnchor) : (orig.topAnchor + margin.bottomAnchor);
		}
		
		widget.ResetAndUpdateAnchors();
	}
}
