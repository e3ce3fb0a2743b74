// Stand-in for the Google Mobile Ads SDK: the user's gender for ad targeting.
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }
}
