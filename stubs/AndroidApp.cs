// Stand-in for Xamarin.Android's Android.App: the Activity that the launcher in stubs/Host creates and drives,
// the mouse as the finger on the screen its content view is set on,
// with the app's data folder as on a phone, <data>/<package>/files, <data> from ANDROID_DATA_DIR or ~/.android-data.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public bool Immersive { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();
        public IWindowManager WindowManager { get; } = new WindowManager();

        public string PackageName
        {
            get
            {
                using (var stream = GetType().Assembly.GetManifestResourceStream("AndroidManifest.xml"))
                    return (string)XDocument.Load(stream).Root.Attribute("package");
            }
        }

        string DataDir
        {
            get
            {
                string data = Environment.GetEnvironmentVariable("ANDROID_DATA_DIR");
                if (string.IsNullOrEmpty(data))
                    data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".android-data");
                return Path.Combine(data, PackageName);
            }
        }

        public DirectoryInfo FilesDir
        {
            get { return Directory.CreateDirectory(Path.Combine(DataDir, "files")); }
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return new SharedPreferences(Path.Combine(DataDir, "shared_prefs", name + ".xml"));
        }

        /// <summary>
        /// The view is ignored in this stub and only mouse touch is attached; Android shows the
        /// view as the activity's content.
        /// </summary>
        public void SetContentView(View view)
        {
            MouseTouch.Attach();
        }

        /// <summary>
        /// Does nothing in this stub; Android applies the given theme to the activity.
        /// </summary>
        public void SetTheme(int resId) { }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnPause() { }
        protected virtual void OnResume() { }
    }

    class SharedPreferences : ISharedPreferences
    {
        readonly XElement map;

        public SharedPreferences(string file)
        {
            map = File.Exists(file) ? XDocument.Load(file).Root : new XElement("map");
        }

        public int GetInt(string key, int defValue)
        {
            var entry = map.Elements("int").FirstOrDefault(e => (string)e.Attribute("name") == key);
            return entry == null ? defValue : (int)entry.Attribute("value");
        }
    }
}
