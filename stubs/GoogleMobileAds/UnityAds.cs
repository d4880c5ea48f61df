// Stand-in for the Unity Ads mediation adapter of Google Mobile Ads (not its code): the consent
// call goes through the game's UnityAdsClientFactory to the Android client, which keeps it.
using GoogleMobileAds.Common.Mediation.UnityAds;

namespace GoogleMobileAds.Common.Mediation.UnityAds
{
    public interface IUnityAdsClient
    {
        void SetGDPRConsentMetaData(bool consent);
    }
}

namespace GoogleMobileAds.Android.Mediation.UnityAds
{
    public class UnityAdsClient : IUnityAdsClient
    {
        public static readonly UnityAdsClient Instance = new UnityAdsClient();
        // The consent last given; null until then.
        public bool? consent;

        public void SetGDPRConsentMetaData(bool consent)
        {
            this.consent = consent;
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public class UnityAds
    {
        public static void SetGDPRConsentMetaData(bool consent)
        {
            global::GoogleMobileAds.Mediation.UnityAdsClientFactory.UnityAdsInstance().SetGDPRConsentMetaData(consent);
        }
    }
}
