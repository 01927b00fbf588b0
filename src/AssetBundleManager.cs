using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The downloadable content packs, one asset bundle each, by DLCAssetIndex. A pack is fetched from
/// the DLC server into the app's data folder; a pack found there counts as downloaded.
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

    private static readonly HttpClient httpClient = new HttpClient();
    private CancellationTokenSource downloadCancel;
    // written by the download task, read by the frame loop
    private long receivedBytes;
    private long totalBytes;

    public bool isDownloadedAsset(DLCAssetIndex _index)
    {
        return GetLoaded(_index) != null || File.Exists(GetBundlePath(_index));
    }

    // the downloaded pack, opened once; null when it is not downloaded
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
        downloadCancel = new CancellationTokenSource();
        StartCoroutine(DownloadPack(_index, downloadCancel));
    }

    public void StopDownload()
    {
        if (downloadCancel != null)
        {
            downloadCancel.Cancel();
            downloadCancel = null;
        }
        curDownloadIndex = DLCAssetIndex.eNone;
        curDownloadProgress = 0f;
        isSuccessDownload = false;
    }

    // the popup has taken the finished download
    public void workDone()
    {
        downloadCancel = null;
        curDownloadIndex = DLCAssetIndex.eNone;
        curDownloadProgress = 0f;
        isSuccessDownload = false;
    }

    // the download runs on a task; each frame copies its progress until it ends
    private IEnumerator DownloadPack(DLCAssetIndex _index, CancellationTokenSource _cancel)
    {
        string path = GetBundlePath(_index);
        string url = GetDownloadURL(_index);
        Interlocked.Exchange(ref receivedBytes, 0);
        Interlocked.Exchange(ref totalBytes, 0);
        curDownloadProgress = 0f;
        isSuccessDownload = false;

        Task task = Task.Run(() => Download(url, path, _cancel.Token));
        while (task.IsCompleted == false)
        {
            if (_cancel.IsCancellationRequested)
            {
                yield break;
            }
            long total = Interlocked.Read(ref totalBytes);
            if (total > 0)
            {
                curDownloadProgress = (float)Interlocked.Read(ref receivedBytes) / total;
            }
            yield return null;
        }

        if (_cancel.IsCancellationRequested)
        {
            yield break;
        }
        if (task.Status == TaskStatus.RanToCompletion)
        {
            curDownloadProgress = 1f;
            isSuccessDownload = true;
        }
        else
        {
            string reason = task.Exception != null ? task.Exception.GetBaseException().Message : "timed out";
            Debug.LogError("DLC download failed: " + url + " (" + reason + ")");
            curDownloadIndex = DLCAssetIndex.eNone;
        }
    }

    // writes beside the pack first, so a broken download never counts as downloaded
    private async Task Download(string _url, string _path, CancellationToken _cancel)
    {
        string partPath = _path + ".part";
        using (HttpResponseMessage response = await httpClient.GetAsync(_url, HttpCompletionOption.ResponseHeadersRead, _cancel))
        {
            response.EnsureSuccessStatusCode();
            Interlocked.Exchange(ref totalBytes, response.Content.Headers.ContentLength ?? 0);
            using (Stream source = await response.Content.ReadAsStreamAsync())
            using (FileStream target = File.Create(partPath))
            {
                byte[] buffer = new byte[16384];
                int read;
                while ((read = await source.ReadAsync(buffer, 0, buffer.Length, _cancel)) > 0)
                {
                    await target.WriteAsync(buffer, 0, read, _cancel);
                    Interlocked.Add(ref receivedBytes, read);
                }
            }
        }
        File.Copy(partPath, _path, true);
        File.Delete(partPath);
    }

    private string GetBundlePath(DLCAssetIndex _index)
    {
        return Path.Combine(Application.persistentDataPath, assetBundleNames[(int)_index]);
    }

    // the DLC server is the game server's /dlc route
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
