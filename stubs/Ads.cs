// Stand-in for Google Mobile Ads (Android.Gms.Ads): nothing is fetched or shown; LoadAd makes an ad count as loaded, Show uses it up.
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdView : View
    {
        public AdView(Context context) : base(context) { }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request) { }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            // Loaded at once here; the real InterstitialAd loads asynchronously.
            IsLoaded = true;
        }

        public void Show()
        {
            IsLoaded = false;
        }
    }
}
