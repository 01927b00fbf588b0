public enum ReserveAfterDownloadState
{
    eNone,
    eContinueDownload,
    eAnimation,
    // Adds the horse, dragon or vehicle the selector asked for.
    eLoadObject,
}
