public enum ReserveAfterDownloadState
{
    eNone,
    eContinueDownload,
    eAnimation,
}
