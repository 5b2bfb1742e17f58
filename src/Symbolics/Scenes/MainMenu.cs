/*
 * Builds the title screen in a new scene, triggers the ad calls, then places the animated menu
 * image and four buttons on a tile grid derived from the screen size. The button handlers open the
 * play or settings screens, start the tutorial, or ask for confirmation before quitting.
 */
using Microsoft.Xna.Framework;
using LanriZo;
using Java.Lang;

namespace Symbolics
{
	public static class MainMenu
	{
		public static void Init ()
		{
			// Must come first, because every constructor below is given GameManager.CurrentScene.
			GameManager.CurrentScene = new Scene ();

			AdManager.ShowInterstitial ();
			AdManager.UnloadBanner ();

			MenuImage menuImage = new MenuImage (GameManager.CurrentScene);
			Button buttonPlay = new Button (GameManager.CurrentScene, Resources.PlayButton, OpenPlayMenu);
			Button buttonSettings = new Button (GameManager.CurrentScene, Resources.SettingsButton, OpenSettingsMenu);
			Button buttonTutorial = new Button (GameManager.CurrentScene, Resources.HowToPlayButton, OpenHowToPlayMenu);
			Button buttonExit = new Button (GameManager.CurrentScene, Resources.ExitButton, ExitGame);

			// Tall screens count as mobile: 1080x1920 gives a ratio of 1.78 and tileSize 1080 / 5
			// = 216, while 1920x1080 gives 0.5625 and tileSize 1080 / 8.25 ≈ 130.9.
			bool mobile = (float)Screen.Height / Screen.Width > 0.6060606f;

			float tileSize = mobile ? Screen.Width / 5f : Screen.Height / 8.25f;

			menuImage.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, tileSize * 2.5f));
			menuImage.transform.SetScale (tileSize * 3f);

			// Mobile buttons are offset up from the bottom edge: at tileSize 216 the play button
			// sits at y 1326 and the row of three at y 1596, 0.972 tiles apart. The return skips
			// the top-down layout below.
			if (mobile)
			{
				buttonPlay.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, Screen.Height - tileSize * 2.75f));
				buttonPlay.transform.SetScale (tileSize);
				buttonSettings.transform.MoveTo (new Vector2 (Screen.Width * 0.5f - tileSize * 0.972f, Screen.Height - tileSize * 1.5f));
				buttonSettings.transform.SetScale (tileSize);
				buttonTutorial.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, Screen.Height - tileSize * 1.5f));
				buttonTutorial.transform.SetScale (tileSize);
				buttonExit.transform.MoveTo (new Vector2 (Screen.Width * 0.5f + tileSize * 0.972f, Screen.Height - tileSize * 1.5f));
				buttonExit.transform.SetScale (tileSize);
				return;
			}

			// Otherwise everything is placed down from the top: at tileSize 130.9 the play button
			// lands at y 720 and the row at y 883.6.
			buttonPlay.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, 5.5f * tileSize));
			buttonPlay.transform.SetScale (tileSize);
			buttonSettings.transform.MoveTo (new Vector2 (Screen.Width * 0.5f - tileSize * 0.972f, 6.75f * tileSize));
			buttonSettings.transform.SetScale (tileSize);
			buttonTutorial.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, 6.75f * tileSize));
			buttonTutorial.transform.SetScale (tileSize);
			buttonExit.transform.MoveTo (new Vector2 (Screen.Width * 0.5f + tileSize * 0.972f, 6.75f * tileSize));
			buttonExit.transform.SetScale (tileSize);
		}

		private static void OpenPlayMenu ()
		{
			GameManager.ShowPlayMenu ();
		}

		private static void OpenSettingsMenu ()
		{
			SettingsScreen.Init ();
		}

		private static void OpenHowToPlayMenu ()
		{
			// When LoadTutorial invokes this callback, it rebuilds the main menu before clearing
			// GameManager.game.
			GameManager.LoadTutorial (() => 
				{
					Init ();
					GameManager.game = null;
				});
		}

		private static void ExitGame ()
		{
			// YES runs QuitGame; NO only removes the dialog.
			DialogBox.ShowMessage ("QUIT GAME?", "YES", "NO", QuitGame, DialogBox.Remove);
		}

		private static void QuitGame ()
		{
			JavaSystem.Exit (0);
		}
	}
}
