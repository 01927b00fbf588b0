/*
 * Holds purchase flags that are read from ObscuredPrefs when an instance is constructed, each
 * false when its key was never stored. SaveCertification_Item writes the item flags back and then
 * calls Save so they reach storage in one step. Cert_Success is only read by this class.
 */
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The offline purchase record. It starts unpaid and holds only what was saved.
/// </summary>
public class poserCertificationInfo
{
    public bool isSuccessCertification;
    public bool hasProVersion;
    public bool hasDLC1;
    public bool hasDLC2;
    public bool hasDLC3;
    public bool hasDLC4;
    public bool hasDLC5;
    public bool hasDLC6;
    public bool hasSet1;
    public bool hasSet2;

    public poserCertificationInfo()
    {
        isSuccessCertification = ObscuredPrefs.GetBool("Cert_Success", false);
        hasProVersion = ObscuredPrefs.GetBool("Cert_Pro", false);
        hasDLC1 = ObscuredPrefs.GetBool("Cert_DLC1", false);
        hasDLC2 = ObscuredPrefs.GetBool("Cert_DLC2", false);
        hasDLC3 = ObscuredPrefs.GetBool("Cert_DLC3", false);
        hasDLC4 = ObscuredPrefs.GetBool("Cert_DLC4", false);
        hasDLC5 = ObscuredPrefs.GetBool("Cert_DLC5", false);
        hasDLC6 = ObscuredPrefs.GetBool("Cert_DLC6", false);
        hasSet1 = ObscuredPrefs.GetBool("Cert_Set1", false);
        hasSet2 = ObscuredPrefs.GetBool("Cert_Set2", false);
    }

    public void SaveCertification_Item()
    {
        // Cert_Success is not among the keys written, so saving items leaves its stored value as
        // it was.
        ObscuredPrefs.SetBool("Cert_Pro", hasProVersion);
        ObscuredPrefs.SetBool("Cert_DLC1", hasDLC1);
        ObscuredPrefs.SetBool("Cert_DLC2", hasDLC2);
        ObscuredPrefs.SetBool("Cert_DLC3", hasDLC3);
        ObscuredPrefs.SetBool("Cert_DLC4", hasDLC4);
        ObscuredPrefs.SetBool("Cert_DLC5", hasDLC5);
        ObscuredPrefs.SetBool("Cert_DLC6", hasDLC6);
        ObscuredPrefs.SetBool("Cert_Set1", hasSet1);
        ObscuredPrefs.SetBool("Cert_Set2", hasSet2);
        ObscuredPrefs.Save();
    }
}
