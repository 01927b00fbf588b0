using UnityEngine;

/// <summary>
/// Banner, interstitial and rewarded-video ads, asked of the ad service. A purchase removes the
/// banner and the interstitials; rewarded videos stay, as they unlock things for a while.
/// </summary>
public class PoserAds : MonoBehaviour
{
    public bool isRemovedAds = false;

    /// <summary>
    /// After a purchase there is no more banner or interstitial.
    /// </summary>
    public void RemoveAds()
    {
        isRemovedAds = true;
        Services.Ads.HideBanner();
    }

    bool IsAdsOff()
    {
        if (isRemovedAds)
        {
            return true;
        }
        poserMainManager _main = poserMainManager.instance;
        return _main != null && _main.myOfflineCertification != null && _main.IsPurchaseUser();
    }

    public void ShowBanner(int _position)
    {
        if (IsAdsOff() == false)
        {
            Services.Ads.ShowBanner(_position);
        }
    }

    public void HideBanner(int _position)
    {
        Services.Ads.HideBanner();
    }

    public void ShowInterstitial()
    {
        if (IsAdsOff() == false)
        {
            Services.Ads.ShowInterstitial();
        }
    }

    /// <summary>
    /// A video watched to the end grants the reward the manager asked for.
    /// </summary>
    public void ShowRewardVideo()
    {
        Services.Ads.ShowRewardedVideo(OnRewardVideoClosed);
    }

    void OnRewardVideoClosed(bool _isWatched)
    {
        if (_isWatched && this != null && poserMainManager.instance != null)
        {
            poserMainManager.instance.SuccessRewardAds();
        }
    }
}
