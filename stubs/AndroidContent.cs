// Stand-in for Xamarin.Android's Android.Content and Android.Content.PM: the members Symbolics uses.
namespace Android.Content
{
    public class Context : Java.Lang.Object { }

    /// <summary>
    /// Unlike Android's interface, this stub offers only GetInt.
    /// </summary>
    public interface ISharedPreferences
    {
        int GetInt(string key, int defValue);
    }

    public enum FileCreationMode { Private = 0 }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    public enum ScreenOrientation { SensorPortrait = 7 }

    [System.Flags]
    public enum ConfigChanges { Keyboard = 16, KeyboardHidden = 32, Orientation = 128, ScreenSize = 1024 }
}
