using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using GoogleMobileAds.Api.Mediation.UnityAds;

/// <summary>
/// Owns one interstitial and one banner. Consent comes from the "gdpr" pref, where 2 means targeted
/// ads off and 1 means on.
/// </summary>
public class adScript : MonoBehaviour {

    private string bannerUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
    private string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
    private string appId = "ca-app-pub-XXXXXXXXXXXXXXXX~APP_ID";
    private string levelToLoad;
    private InterstitialAd pageAd;
    private AdRequest request;
    private BannerView bannerAd;
    private AdRequest bannerRequest;
    // Use this for initialization
    void Start()
    {
        // A stored choice is applied before the first loads so that both requests read it. 0
        // (never chosen) stays for the menu's consent panel.
        MobileAds.Initialize(appId);
        if (PlayerPrefs.GetInt("gdpr") == 2)
        {
            SetDataCollection(true);
        }
        else if (PlayerPrefs.GetInt("gdpr") == 1)
        {
            SetDataCollection(false);
        }
            LoadPageAd();
            LoadBannerAd();
    }

    private void LoadBannerAd()
    {
        if(PlayerPrefs.GetInt("gdpr") == 2)
        {
            // The "npa"=1 extra asks AdMob for non-personalized ads. It is added only when the
            // pref is 2.
            bannerRequest = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddExtra("npa", "1").Build();
        }else
        {
            bannerRequest = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").Build();
        }
        bannerAd = new BannerView(bannerUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerAd.LoadAd(bannerRequest);
        bannerAd.OnAdLoaded += HandleOnBannerLoaded;
        bannerAd.OnAdFailedToLoad += HandleOnBannerFailedToLoad;
    }

    public void ShowBannerAd()
    {
        bannerAd.Show();
    }

    /// <summary>
    /// lName goes back to managerScript.AfterAd in one of two ways: at once with false when no ad
    /// is ready, or from HandleOnAdClosed with true.
    /// </summary>
    public void Click_ShowAd(string lName)
    {
        levelToLoad = lName;
        if (pageAd.IsLoaded())
        {
            pageAd.Show();
        }
        else
        {
            Debug.Log("No ad found");
            // Destroys the unloaded interstitial and starts a fresh load for the next call. The
            // current request carries on without waiting for it.
            pageAd.Destroy();
            LoadPageAd();
            managerScript.instance.AfterAd(levelToLoad, false);
        }
    }

    private void LoadPageAd()
    {
        Debug.Log("Attempting to load Ad");
        pageAd = new InterstitialAd(adUnitId);
        
        // Called when an ad request has successfully loaded.
        pageAd.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        pageAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        pageAd.OnAdOpening += HandleOnAdOpening;
        // Called when the ad is closed.
        pageAd.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        pageAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        if (PlayerPrefs.GetInt("gdpr") == 2)
        {
            // Same consent split as the banner: non-personalized only when the pref is 2.
            request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddExtra("npa", "1").Build();
        }
        else
        {
            request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").Build();
        }
        // Load the interstitial with the request.
        pageAd.LoadAd(request);
    }

    /// <summary>
    /// isOff true stores 2 and reports no consent to Unity Ads. False stores 1 and reports consent.
    /// </summary>
    public void SetDataCollection(bool isOff)
    {
        if (isOff)
        {
            PlayerPrefs.SetInt("gdpr", 2);
            UnityAds.SetGDPRConsentMetaData(false);
        }
        else
        {
            PlayerPrefs.SetInt("gdpr", 1);
            UnityAds.SetGDPRConsentMetaData(true);
        }
    }

    //Monitor for Admob Events*********************
    public void HandleOnBannerLoaded(object sender, System.EventArgs args)
    {
        print("Banner loaded: " + args.ToString());
    }

    public void HandleOnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Banner failed: " + args.Message);
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        print("Ad loaded: " + args.ToString());
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Ad failed: " + args.Message);
    }

    public void HandleOnAdOpening(object sender, System.EventArgs args)
    {

    }

    /// <summary>
    /// An interstitial is shown once, so it is destroyed and a new one is loaded before control
    /// returns.
    /// </summary>
    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        pageAd.Destroy();
        LoadPageAd();

        managerScript.instance.AfterAd(levelToLoad, true);
           
     }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {

    }
}
