// Stand-in for the ad plugin's request types, which the ad client interfaces name. Ads are not
// rebuilt: the game's ad hooks are empty.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
    }

    public class AdRequest
    {
    }
}
