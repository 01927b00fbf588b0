using UnityEngine;

/// <summary>
/// Banner, interstitial and rewarded-video ads. The ad service comes later; here no ad is shown
/// and no reward is granted.
/// </summary>
public class PoserAds : MonoBehaviour
{
    public bool isRemovedAds = false;
    public bool isBannerShown = false;

    // after a purchase: no more ads
    public void RemoveAds()
    {
        isRemovedAds = true;
        isBannerShown = false;
    }

    public void ShowBanner(int _position)
    {
        isBannerShown = isRemovedAds == false;
    }

    public void HideBanner(int _position)
    {
        isBannerShown = false;
    }

    public void ShowInterstitial()
    {
    }

    public void ShowRewardVideo()
    {
    }
}
