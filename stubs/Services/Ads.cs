// Stand-in for the ad service (banner, interstitial and rewarded-video ads; not here): nothing is shown. A
// rewarded video never reports itself watched; only a test's own call, FinishRewardedVideo, finishes the one
// last asked for.
using System;

namespace Services
{
    public static class Ads
    {
        static Action<bool> rewardClosed;

        // Whether a banner is asked to be up (nothing is drawn).
        public static bool BannerShown { get; private set; }

        // How many interstitials were asked for.
        public static int InterstitialsAsked { get; private set; }

        public static void ShowBanner(int position)
        {
            BannerShown = true;
        }

        public static void HideBanner()
        {
            BannerShown = false;
        }

        public static void ShowInterstitial()
        {
            InterstitialsAsked++;
        }

        // onClosed(watched) is called when the video closes; here it stays open.
        public static void ShowRewardedVideo(Action<bool> onClosed)
        {
            rewardClosed = onClosed;
        }

        // A test's own call: the rewarded video last asked for was watched to the end.
        public static void FinishRewardedVideo()
        {
            Action<bool> closed = rewardClosed;
            rewardClosed = null;
            if (closed != null)
                closed(true);
        }
    }
}
