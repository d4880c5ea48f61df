using System.Diagnostics.CodeAnalysis;


#if (UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS)

#if UNITY_ANDROID
using GoogleMobileAds.Android.Mediation.UnityAds;
using GoogleMobileAds.Common.Mediation.UnityAds;
#elif UNITY_IPHONE || UNITY_IOS
using GoogleMobileAds.iOS.Mediation.UnityAds;
using GoogleMobileAds.Common.Mediation.UnityAds;
#else
using GoogleMobileAds.Common.Mediation.UnityAds;
#endif



namespace GoogleMobileAds.Mediation
{
	public class UnityAdsClientFactory
	{
		public static IUnityAdsClient UnityAdsInstance()

		{
			return UnityAdsClient.Instance;
		}
		
	}
}

#endif
