/*
 * Builds the difficulty screen in a new scene: a label above each of the easy, normal and hard
 * buttons, plus a back button, all sized on the same tile grid as the main menu. Each button
 * forwards to a GameManager call.
 */
using LanriZo;
using Microsoft.Xna.Framework;

namespace Symbolics
{
	public static class PlayMenu
	{
		public static void Init ()
		{
			GameManager.CurrentScene = new Scene ();

			Color textColor = new Color (61, 58, 89);

			//Text
			GameObject textEasy = new GameObject (GameManager.CurrentScene);
			TextRenderer easyRend = new TextRenderer ("EASY", textColor, Fonts.MainFont);
			textEasy.AddComponent (easyRend);

			GameObject textMedium = new GameObject (GameManager.CurrentScene);
			TextRenderer mediumRend = new TextRenderer ("NORMAL", textColor, Fonts.MainFont);
			textMedium.AddComponent (mediumRend);

			GameObject textHard = new GameObject (GameManager.CurrentScene);
			TextRenderer hardRend = new TextRenderer ("HARD", textColor, Fonts.MainFont);
			textHard.AddComponent (hardRend);

			//Buttons
			Button bEasy = new Button (GameManager.CurrentScene, Resources.EasyButton, PlayEasy);
			Button bMedium = new Button (GameManager.CurrentScene, Resources.MediumButton, PlayNormal);
			Button bHard = new Button (GameManager.CurrentScene, Resources.HardButton, PlayHard);
			Button bBack = new Button (GameManager.CurrentScene, Resources.BackButton, BackToMain);

			// Same aspect test and tile size as the main menu, so both screens share one layout
			// grid.
			bool mobile = (float)Screen.Height / Screen.Width > 0.6060606f;

			float tileSize = mobile ? Screen.Width / 5f : Screen.Height / 8.25f;

			bEasy.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, 1.5f * tileSize));
			bEasy.transform.SetScale (tileSize);
			// Order matters: SetDynamicSize sets the easy label's scale, the other two labels copy
			// it so all three match, and only then are their widths measured for centring. The
			// easy label is instead offset by a fixed 0.34 tiles, half of its 0.68-tile size.
			easyRend.SetDynamicSize (tileSize * 0.68f);
			textEasy.transform.MoveTo (new Vector2 (Screen.Width * 0.5f - tileSize * 0.34f, tileSize * 0.6f));
			mediumRend.SetScale (easyRend.Scale);
			hardRend.SetScale (easyRend.Scale);
			textMedium.transform.MoveTo (new Vector2 (Screen.Width * 0.5f - mediumRend.GetWidth () * 0.5f, 2.35f * tileSize));
			// Each label sits 0.9 tiles above its button (0.6 over 1.5, 2.35 over 3.25, 4.1 over
			// 5); the back button follows at 6.75.
			textHard.transform.MoveTo (new Vector2 (Screen.Width * 0.5f - hardRend.GetWidth () * 0.5f, 4.1f * tileSize));
			bMedium.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, 3.25f * tileSize));
			bMedium.transform.SetScale (tileSize);
			bHard.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, 5f * tileSize));
			bHard.transform.SetScale (tileSize);
			bBack.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, 6.75f * tileSize));
			bBack.transform.SetScale (tileSize);
		}

		private static void PlayEasy ()
		{
			GameManager.PlayEasy ();
		}

		private static void PlayNormal ()
		{
			GameManager.PlayNormal ();
		}

		private static void PlayHard ()
		{
			GameManager.PlayHard ();
		}

		private static void BackToMain ()
		{
			GameManager.ShowMainMenu ();
		}
	}
}
