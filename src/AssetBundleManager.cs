using BestHTTP;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The downloadable content packs, one asset bundle each, by DLCAssetIndex. A pack is fetched from
/// the DLC server into the app's data folder; a pack found there counts as downloaded.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    // The bundle names, by DLCAssetIndex.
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
    // The sizes shown in the download popup, by DLCAssetIndex.
    public int[] assetFileSize = new int[8];

    // From 0 to 1 while a download runs.
    public float curDownloadProgress = 0f;
    public bool isSuccessDownload = false;
    public DLCAssetIndex curDownloadIndex = DLCAssetIndex.eNone;

    private AssetBundle[] loadedBundles = new AssetBundle[8];

    // The request of the running download, and its answer once the callback has come.
    private HTTPRequest downloadRequest;
    private HTTPResponse downloadResponse;
    private bool isDownloadAnswered;

    public bool isDownloadedAsset(DLCAssetIndex _index)
    {
        return GetLoaded(_index) != null || File.Exists(GetBundlePath(_index));
    }

    /// <summary>
    /// The downloaded pack, opened once; null when it is not downloaded.
    /// </summary>
    public AssetBundle LoadAsset(DLCAssetIndex _index)
    {
        AssetBundle bundle = GetLoaded(_index);
        if (bundle == null && File.Exists(GetBundlePath(_index)))
        {
            bundle = AssetBundle.LoadFromFile(GetBundlePath(_index));
            loadedBundles[(int)_index] = bundle;
        }
        return bundle;
    }

    public void StartDownloadDLC(DLCAssetIndex _index)
    {
        StopDownload();

        curDownloadIndex = _index;
        StartCoroutine(DownloadPack(_index));
    }

    public void StopDownload()
    {
        downloadRequest = null;
        curDownloadIndex = DLCAssetIndex.eNone;
        curDownloadProgress = 0f;
        isSuccessDownload = false;
    }

    /// <summary>
    /// The popup has taken the finished download.
    /// </summary>
    public void workDone()
    {
        downloadRequest = null;
        curDownloadIndex = DLCAssetIndex.eNone;
        curDownloadProgress = 0f;
        isSuccessDownload = false;
    }

    // Sends the request, then waits a frame at a time for its callback; a stopped download ends here.
    private IEnumerator DownloadPack(DLCAssetIndex _index)
    {
        string url = GetDownloadURL(_index);
        HTTPRequest request = new HTTPRequest(new System.Uri(url), HTTPMethods.Get, OnRecvDownload);
        downloadRequest = request;
        downloadResponse = null;
        isDownloadAnswered = false;
        curDownloadProgress = 0f;
        isSuccessDownload = false;
        request.Send();

        while (downloadRequest == request && isDownloadAnswered == false)
        {
            yield return null;
        }
        if (downloadRequest != request)
        {
            yield break;
        }

        if (downloadResponse != null && downloadResponse.IsSuccess)
        {
            SavePack(GetBundlePath(_index), downloadResponse.Data);
            curDownloadProgress = 1f;
            isSuccessDownload = true;
        }
        else
        {
            string reason = downloadResponse != null ? "status " + downloadResponse.StatusCode : "no answer";
            Debug.LogError("DLC download failed: " + url + " (" + reason + ")");
            curDownloadIndex = DLCAssetIndex.eNone;
        }
    }

    private void OnRecvDownload(HTTPRequest _request, HTTPResponse _response)
    {
        if (_request == downloadRequest)
        {
            downloadResponse = _response;
            isDownloadAnswered = true;
        }
    }

    // Writes beside the pack first, so a broken download never counts as downloaded.
    private void SavePack(string _path, byte[] _data)
    {
        string partPath = _path + ".part";
        File.WriteAllBytes(partPath, _data);
        File.Copy(partPath, _path, true);
        File.Delete(partPath);
    }

    private string GetBundlePath(DLCAssetIndex _index)
    {
        return Path.Combine(Application.persistentDataPath, assetBundleNames[(int)_index]);
    }

    // The DLC server is the game server's /dlc route.
    private string GetDownloadURL(DLCAssetIndex _index)
    {
        return string.Format("{0}/dlc/{1}", PoserPacketManager.GetServerUri(), assetBundleNames[(int)_index]);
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
