using UnityEngine;

/// <summary>
/// The downloadable content packs, one asset bundle each, by DLCAssetIndex. The download itself
/// is not here yet: no pack counts as downloaded.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    // by DLCAssetIndex
    public string[] assetBundleNames = new string[]
    {
        "humananimation",
        "dragonpack",
        "horsepack",
        "bicyclepack",
        "fantasypack",
        "costumemodels1",
        "collaboration1",
        "armorpack1",
    };
    // sizes shown in the download popup, by DLCAssetIndex
    public int[] assetFileSize = new int[8];

    // 0..1 while a download runs
    public float curDownloadProgress = 0f;
    public bool isSuccessDownload = false;
    public DLCAssetIndex curDownloadIndex = DLCAssetIndex.eNone;

    private AssetBundle[] loadedBundles = new AssetBundle[8];

    public bool isDownloadedAsset(DLCAssetIndex _index)
    {
        return GetLoaded(_index) != null;
    }

    public AssetBundle LoadAsset(DLCAssetIndex _index)
    {
        return GetLoaded(_index);
    }

    public void StartDownloadDLC(DLCAssetIndex _index)
    {
        curDownloadIndex = _index;
        curDownloadProgress = 0f;
        isSuccessDownload = false;
    }

    public void StopDownload()
    {
        curDownloadIndex = DLCAssetIndex.eNone;
        curDownloadProgress = 0f;
        isSuccessDownload = false;
    }

    // the popup has taken the finished download
    public void workDone()
    {
        curDownloadIndex = DLCAssetIndex.eNone;
        isSuccessDownload = false;
    }

    private AssetBundle GetLoaded(DLCAssetIndex _index)
    {
        int i = (int)_index;
        if (i < 0 || i >= loadedBundles.Length)
        {
            return null;
        }
        return loadedBundles[i];
    }
}
