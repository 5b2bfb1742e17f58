// Stand-in for Xamarin.Android's Android.OS and Android.Util: a current API level and the phone's screen,
// 480x800 unless ANDROID_SCREEN_SIZE (WIDTHxHEIGHT) says otherwise.
using System;

namespace Android.OS
{
    public class Bundle { }

    public enum BuildVersionCodes { UpsideDownCake = 34 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.UpsideDownCake; } }
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; } = 480;
        public int HeightPixels { get; set; } = 800;

        internal void ReadScreenSize()
        {
            string size = Environment.GetEnvironmentVariable("ANDROID_SCREEN_SIZE");
            if (string.IsNullOrEmpty(size))
                return;
            string[] parts = size.Split('x');
            WidthPixels = int.Parse(parts[0]);
            HeightPixels = int.Parse(parts[1]);
        }
    }
}
