/*
 * Controls one save slot in the save/load popup. Init records the slot ID and owning popup, loads
 * the slot's saved state and thumbnail from ObscuredPrefs, and locks the slot when needed. Clicks
 * are forwarded to the parent's OnClickSlot, and Refresh reloads the slot from prefs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class poserSaveSlotElementController : MonoBehaviour {

    public GameObject myParent;
    public int slotID;

    public UILabel labelNodata;
    public UITexture myThumbnail;
    public UISprite spriteLock;
    public UISprite spriteSelector;
    public UISprite spriteTempScreenShot;
    public bool bHasSaveFile = false;
    public Texture2D myTexture2D;

    public bool isLockSlot = false;
    public string myDesc = string.Empty;

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Init(GameObject _parent, int _slotID)
    {
        slotID = _slotID;
        myParent = _parent;
        spriteSelector.gameObject.SetActive(false);

        LoadFile_ProjectData_Thumbnail();
        // Slots 0 to 3 are open to everyone; from slot 4 on, a slot is locked unless the user is a
        // purchaser.
        if((poserMainManager.instance.IsPurchaseUser() == true ) || _slotID <= 3)
        {
            spriteLock.gameObject.SetActive(false);
            isLockSlot = false;
        }
        else
        {
            isLockSlot = true;
            spriteLock.gameObject.SetActive(true);
        }        
    }

    public void LoadFile_ProjectData_Thumbnail()
    {
        // Prefs keys are prefixed with the slot ID, for example 2_SaveVersion for slot 2. A
        // missing key reads as 0, and any version under 100 makes the slot count as empty.
        int iSavedVersion = ObscuredPrefs.GetInt(string.Format("{0}_SaveVersion", slotID), 0);
        if (iSavedVersion < 100)
        {           
            bHasSaveFile = false;
            Destroy(myThumbnail.mainTexture);
            myThumbnail.mainTexture = null;
            myThumbnail.enabled = false;
            labelNodata.gameObject.SetActive(true);
            spriteTempScreenShot.gameObject.SetActive(false);

            return;
        }
        else
        {
            myThumbnail.enabled = true;

            myDesc = ObscuredPrefs.GetString(string.Format("{0}_SaveSlotDescription", slotID), "No Data");                     
            byte[] thumbImage = ObscuredPrefs.GetByteArray(string.Format("{0}_SaveSlotThumbImage", slotID), 0, 0);            
            if (thumbImage != null && thumbImage.Length > 0)
            {                
                // LoadImage replaces the 170x170 size with the image's own size; the widget is
                // then shown at 90x90 whatever the thumbnail size.
                Texture2D thumbTexture = new Texture2D(170, 170, TextureFormat.RGB24, false);
                thumbTexture.LoadImage(thumbImage);
                thumbTexture.Apply();
                Destroy(myThumbnail.mainTexture);
                myThumbnail.mainTexture = thumbTexture;
				myThumbnail.MakePixelPerfect();

				myThumbnail.width = 90;
				myThumbnail.height = 90;
			}            
            // A slot with a valid version counts as saved even without thumbnail bytes; in that
            // case the placeholder sprite is shown when no texture is set.
            bHasSaveFile = true;
            labelNodata.gameObject.SetActive(false);
            if(myThumbnail.mainTexture == null)
            {
                 spriteTempScreenShot.gameObject.SetActive(true);
            }
            else
            {
                spriteTempScreenShot.gameObject.SetActive(false);
            }
        }
    }


    public void SelectThis(bool _bOnOff)
    {
        spriteSelector.gameObject.SetActive(_bOnOff);
    }

    public void Refresh()
    {
        LoadFile_ProjectData_Thumbnail();
        
    }
    
    public void OnClickSelected()
    {
        myParent.GetComponent<PoserSaveLoadPopupManager>().OnClickSlot(slotID);
    }
        
    public bool isSaveData()
    {
        return bHasSaveFile;
    }
}
