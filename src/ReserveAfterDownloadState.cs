public enum ReserveAfterDownloadState
{
    eNone,
    eContinueDownload,
    eAnimation,
    // add the horse, dragon or vehicle the selector asked for
    eLoadObject,
}
