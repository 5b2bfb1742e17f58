/*
 * Adds a banner ad to the bottom centre of the activity's shared RelativeLayout and manages one
 * interstitial ad, showing it at most once every two minutes. Both paths need Activity1.Instance
 * and Activity1.RLayout, which the activity's OnCreate sets. GameManager.Init starts the first
 * interstitial load. Every show attempt then starts a new load, so a later call can find a ready
 * ad.
 */
using Android.Gms.Ads;
using Android.Views;
using Android.Widget;
using LanriZo;
using Microsoft.Xna.Framework;
using System;

namespace Symbolics
{
    public static class AdManager
    {
        static string bannerUnit = "YOUR_BANNER_AD_UNIT_ID";
        static string interstitialUnit = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        static AdView bannerAd;
        static InterstitialAd interstitialAd;

        /// <summary>
        /// Built as 0 hours, 2 minutes, 0 seconds: the shortest gap allowed between two
        /// interstitial shows.
        /// </summary>
        static TimeSpan minAdInterval = new TimeSpan(0, 2, 0);
        /// <summary>
        /// Starts at DateTime.MinValue, so the first ShowInterstitial call always passes the
        /// interval check.
        /// </summary>
        static DateTime lastAdShown;

        public static void LoadBanner()
        {
            bannerAd = new AdView(Activity1.Instance);
            bannerAd.AdSize = AdSize.SmartBanner;

            // The rules size the banner to its content and pin it to the bottom centre, on top of
            // the game view added earlier.
            RelativeLayout.LayoutParams bannerLayoutParams = new RelativeLayout.LayoutParams(
                        ViewGroup.LayoutParams.WrapContent,
                        ViewGroup.LayoutParams.WrapContent);
            bannerLayoutParams.AddRule(LayoutRules.AlignParentBottom);
            bannerLayoutParams.AddRule(LayoutRules.CenterHorizontal);
            bannerAd.LayoutParameters = bannerLayoutParams;

            bannerAd.AdUnitId = bannerUnit;

            AdRequest.Builder requestBuilder = new AdRequest.Builder();

            bannerAd.LoadAd(requestBuilder.Build());

            Activity1.RLayout.AddView(bannerAd);
        }
        public static void UnloadBanner()
        {
            // Any exception from the removal is printed and swallowed, so callers are never
            // interrupted by it.
            try
            {
                Activity1.RLayout.RemoveView(bannerAd);
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static void LoadInterstitial()
        {
            interstitialAd = new InterstitialAd(Activity1.Instance);
            interstitialAd.AdUnitId = interstitialUnit;

            AdRequest.Builder requestBuilder = new AdRequest.Builder();

            interstitialAd.LoadAd(requestBuilder.Build());
        }

        public static void ShowInterstitial()
        {
            // Example: after a show at 10:00:00, a call at 10:01:30 finds 1.5 minutes, which is
            // under 2, and returns without touching the ad.
            if (DateTime.Now - lastAdShown < minAdInterval)
                return;

            if (interstitialAd.IsLoaded)
            {
                interstitialAd.Show();

                LoadInterstitial();

                lastAdShown = DateTime.Now;
            }
            else
            {
                // The timer is not reset here, so the new ad can be shown on the first call after
                // it loads.
                LoadInterstitial();
            }
        }
    }
}
