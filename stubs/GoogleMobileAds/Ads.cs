// Stand-in for the Google Mobile Ads SDK (not its code), compiled into the game's assembly as Unity
// compiles a plug-in's scripts; there is no ad server. A load fills, unless a test has set
// MobileAds.noFill, and its event comes on the next frame, as the SDK hands its events to the
// game's thread. Show reports the ad on standard output, then raises OnAdOpening and OnAdClosed as
// if the viewer closed it.
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // Set only by a test: loads then fail with no fill.
        public static bool noFill;

        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public readonly List<string> TestDevices = new List<string>();
        public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();

        // The "npa" extra set to "1" asks for non-personalized ads.
        internal string Kind
        {
            get
            {
                string npa;
                return Extras.TryGetValue("npa", out npa) && npa == "1" ? "non-personalized" : "personalized";
            }
        }

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.TestDevices.Add(deviceId);
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                request.Extras[key] = value;
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public abstract class AdView
    {
        public AdRequest request { get; private set; }
        protected bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            this.request = request;
            loaded = false;
            bool fills = !MobileAds.noFill;
            AdEvents.Later(() =>
            {
                if (destroyed)
                    return;
                loaded = fills;
                if (fills)
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                else
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            });
        }
    }

    public class InterstitialAd : AdView
    {
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // An interstitial shows once.
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Engine.Report("[ad] interstitial, " + request.Kind);
            AdEvents.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    public class BannerView : AdView
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        public void Show()
        {
            if (loaded)
                Engine.Report("[ad] banner at " + position + ", " + request.Kind);
        }
    }
}

namespace GoogleMobileAds.Common
{
    // Raises the SDK's events on the next frame, from an object kept across scene loads.
    public class AdEvents : MonoBehaviour
    {
        static AdEvents runner;
        readonly List<Action> waiting = new List<Action>();

        internal static void Later(Action raise)
        {
            if (runner == null)
            {
                GameObject g = new GameObject("AdEvents");
                DontDestroyOnLoad(g);
                runner = g.AddComponent<AdEvents>();
            }
            runner.waiting.Add(raise);
        }

        void Update()
        {
            Action[] now = waiting.ToArray();
            waiting.Clear();
            foreach (Action raise in now)
                raise();
        }
    }
}
