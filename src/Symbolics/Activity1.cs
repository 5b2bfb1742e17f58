using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using LanriZo;
using Microsoft.Xna.Framework;
using Java.Lang.Reflect;
using Java.Lang;

namespace Symbolics
{
    /// <summary>
    /// Handling these configuration changes in the activity keeps Android from recreating it on
    /// rotation or keyboard changes, which would rebuild the game.
    /// </summary>
    [Activity(
        Label = "Symbolics",
        MainLauncher = true,
		Icon = "@drawable/icon",
		Theme = "@style/Theme.Splash",
        AlwaysRetainTaskState = true,
        Immersive = true,
        LaunchMode = LaunchMode.SingleInstance,
        ScreenOrientation = ScreenOrientation.SensorPortrait,
        ConfigurationChanges = 
            ConfigChanges.Keyboard | 
            ConfigChanges.KeyboardHidden | 
            ConfigChanges.Orientation | 
            ConfigChanges.ScreenSize
    )]
    public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity
	{
		public static Activity1 Instance;
		public static RelativeLayout RLayout;
		protected override void OnCreate (Bundle bundle)
		{
			//https://stackoverflow.com/questions/3091313/alternative-to-deprecated-waketimeout-in-android-2-1
			//IMPORTANT: only use for full screen games
			// ---Keep screen on!
			Window.AddFlags(WindowManagerFlags.KeepScreenOn);
			// Instance must be set before game.Run, because LoadContent reaches GameManager.Init
			// and PlayerPrefs.Init, which read Activity1.Instance.
			Instance = this;

			base.OnCreate (bundle);

			// Screen must be filled before Game1 is constructed, since its constructor copies
			// Screen.Width and Screen.Height into the back buffer size.
			GetScreenDimensions();

			var game = new Game1();
			RLayout = new RelativeLayout(this);
			SetContentView(RLayout);

			// using 'game.Services' gets Android.Views.View reference
			var view = (View)game.Services.GetService (typeof(View));
			RLayout.AddView(view);
			
			game.Run();

			SetImmersiveMode();

			// The system can show the bars again; re-applying the flags on every visibility change
			// keeps the game full screen.
			RLayout.SystemUiVisibilityChange += delegate
			{
				SetImmersiveMode();
			};
		}
		
		void GetScreenDimensions() 
		{
			var metrics = new DisplayMetrics();
			IWindowManager windowManager = WindowManager;
			Display display = windowManager.DefaultDisplay;
			//IMPORTANT: NO HACK if device supports GetRealMetrics
			if((int)Android.OS.Build.VERSION.SdkInt >= 17)
			{
				// GetRealMetrics reports the whole display, including the areas used by system
				// bars.
				display.GetRealMetrics(metrics);
				Screen.Width = metrics.WidthPixels;
				Screen.Height = metrics.HeightPixels;
			}
			else
			{
				//API HACK to get Raw Screen Dimensions 
				//for devices with custom android versions below 17 API 
				//like Amazon etc by exploiting the fact that the Display class in Android.Views is actually 
				//java.lang.Class so we can use Class methods of its type through the hierarchy
				var displayClass = display.Class;
				// Below API 17 the raw size comes from getRawWidth and getRawHeight, called
				// through Java reflection on the Display class.
				Java.Lang.Reflect.Method rawHeightMethod = displayClass.GetMethod("getRawHeight");
				Screen.Width = (int)displayClass.GetMethod("getRawWidth").Invoke(display);
				Screen.Height = (int)rawHeightMethod.Invoke(display);
			}
		}
		
		public void SetThemeToNull()
		{
			// Replaces the splash theme set in the Activity attribute; GameManager.OnSplashShown
			// calls this once the main menu is built.
			SetTheme (Resource.Style.Theme_Symbolics);
		}

		void SetImmersiveMode()
		{
			//IMPORTANT: Don't open immersive mode settings by swiping down the screen
			//NOTE: Beware do not use LayoutHideNavigation as root wont get touch input back
			
			var decorView = Window.DecorView;
			var uiOptions = (int)decorView.SystemUiVisibility;
			var newUiOptions = uiOptions;
			
			// The flags are ORed onto the current visibility, so bits set elsewhere are kept.
			newUiOptions |= (int)SystemUiFlags.LowProfile;
			newUiOptions |= (int)SystemUiFlags.Fullscreen;
			newUiOptions |= (int)SystemUiFlags.HideNavigation;
            newUiOptions |= (int)SystemUiFlags.ImmersiveSticky;
			
			decorView.SystemUiVisibility = (StatusBarVisibility)newUiOptions;
		}
		
		protected override void OnPause ()
		{
			GameManager.OnPause();

			base.OnPause ();
		}

		protected override void OnResume ()
		{
            // Immersive mode is re-applied on every resume as well as on visibility changes.
            SetImmersiveMode();

            GameManager.OnResume();

			base.OnResume ();
		}
	}
}
