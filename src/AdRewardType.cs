/// <summary>
/// Two reward kinds, numbered 0 and 1 in declaration order.
/// </summary>
public enum AdRewardType
{
    rewardMovieAds_MainPresetAndProps,
    rewardMovieAds_ShoeProps,
}
