/*
 * Builds the settings screen, which also shows saved records: one row per difficulty with its
 * symbol, best score and reached level read from PlayerPrefs, plus toggles for music and sound
 * effects and a back button. The two toggles are kept in static fields so their press handlers can
 * flip the AudioManager setting and then swap the button sprite; Back rebuilds the main menu.
 */
using LanriZo;
using Microsoft.Xna.Framework;

namespace Symbolics
{
	public static class SettingsScreen
	{
		/// <summary>
		/// Reassigned on every Init, so the handlers always act on the buttons of the most recently
		/// built settings screen.
		/// </summary>
		static Button audioButton;
		static Button musicButton;

		public static void Init ()
		{
			GameManager.CurrentScene = new Scene ();

			Color textColor = new Color (61, 58, 89);
			// Unlike the menus there is no aspect test here: the unit is always Screen.Height /
			// 8.25.
			float iconSize = Screen.Height / 8.25f;

			GameObject easyObj = new GameObject (GameManager.CurrentScene);
			easyObj.AddComponent (new SpriteRenderer (Resources.EasySymbol, 0f));
			// Three columns on a unit of iconSize: symbol at centre minus one unit, score at
			// centre, level at centre plus one. Rows are at 1.35, 2.5 and 3.65 units, with the
			// text 0.03 units lower.
			easyObj.transform.MoveTo (new Vector2 (Screen.Width * 0.5f - iconSize, iconSize * 1.35f));
			easyObj.transform.SetScale (iconSize * 0.7f);

			GameObject mediumObj = new GameObject (GameManager.CurrentScene);
			mediumObj.AddComponent (new SpriteRenderer (Resources.NormalSymbol, 0f));
			mediumObj.transform.MoveTo (new Vector2 (Screen.Width * 0.5f - iconSize, iconSize * 2.5f));
			mediumObj.transform.SetScale (iconSize * 0.7f);

			GameObject hardObj = new GameObject (GameManager.CurrentScene);
			hardObj.AddComponent (new SpriteRenderer (Resources.HardSymbol, 0f));
			hardObj.transform.MoveTo (new Vector2 (Screen.Width * 0.5f - iconSize, iconSize * 3.65f));
			hardObj.transform.SetScale (iconSize * 0.7f);

			// The initial sprites mirror the current AudioManager flags, so a muted state opens
			// showing the Off images.
			Sprite music = AudioManager.musicOn ? Resources.MusicButton : Resources.MusicButtonOff;
			Sprite fx = AudioManager.audioOn ? Resources.AudioButton : Resources.AudioButtonOff;

			musicButton = new Button (GameManager.CurrentScene, music, PressMusic);
			audioButton = new Button (GameManager.CurrentScene, fx, PressAudio);

			Button backButton = new Button (GameManager.CurrentScene, Resources.BackButton, PressBack);

			musicButton.transform.SetScale (iconSize);
			// The two toggles sit 0.485 units either side of centre, three units above the bottom
			// edge; Back is centred 1.5 units above it.
			musicButton.transform.MoveTo (new Vector2 (Screen.Width * 0.5f - iconSize * 0.485f, Screen.Height - iconSize * 3f));

			audioButton.transform.SetScale (iconSize);
			audioButton.transform.MoveTo (new Vector2 (Screen.Width * 0.5f + iconSize * 0.485f, Screen.Height - iconSize * 3f));

			backButton.transform.SetScale (iconSize);
			backButton.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, Screen.Height - iconSize * 1.5f));

			// textScale makes text 0.45 units tall: with iconSize 130.9 and a measured "9999"
			// height of 40, the scale is 58.9 / 40 ≈ 1.47. All six score and level labels use it.
			float textHeight = Fonts.MainFont.MeasureString ("9999").Y;
			float textScale = iconSize * 0.45f / textHeight;

			GameObject easyScoreObj = new GameObject (GameManager.CurrentScene);
			// Created with empty text; the values are filled from PlayerPrefs once all six labels
			// exist.
			TextRenderer easyScoreRend = new TextRenderer ("", textColor, Fonts.MainFont);
			easyScoreRend.SetCenterAlignment ();
			easyScoreObj.AddComponent (easyScoreRend);
			easyScoreObj.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, iconSize * 1.38f));
			easyScoreRend.SetScale (textScale);

			GameObject easyLevelObj = new GameObject (GameManager.CurrentScene);
			TextRenderer easyLevelRend = new TextRenderer ("", textColor, Fonts.MainFont);
			easyLevelRend.SetCenterAlignment ();
			easyLevelObj.AddComponent (easyLevelRend);
			easyLevelObj.transform.MoveTo (new Vector2 (Screen.Width * 0.5f + iconSize, iconSize * 1.38f));
			easyLevelRend.SetScale (textScale);

			GameObject mediumScoreObj = new GameObject (GameManager.CurrentScene);
			TextRenderer mediumScoreRend = new TextRenderer ("", textColor, Fonts.MainFont);
			mediumScoreRend.SetCenterAlignment ();
			mediumScoreObj.AddComponent (mediumScoreRend);
			mediumScoreObj.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, iconSize * 2.53f));
			mediumScoreRend.SetScale (textScale);

			GameObject mediumLevelObj = new GameObject (GameManager.CurrentScene);
			TextRenderer mediumLevelRend = new TextRenderer ("", textColor, Fonts.MainFont);
			mediumLevelRend.SetCenterAlignment ();
			mediumLevelObj.AddComponent (mediumLevelRend);
			mediumLevelObj.transform.MoveTo (new Vector2 (Screen.Width * 0.5f + iconSize, iconSize * 2.53f));
			mediumLevelRend.SetScale (textScale);

			GameObject hardScoreObj = new GameObject (GameManager.CurrentScene);
			TextRenderer hardScoreRend = new TextRenderer ("", textColor, Fonts.MainFont);
			hardScoreRend.SetCenterAlignment ();
			hardScoreObj.AddComponent (hardScoreRend);
			hardScoreObj.transform.MoveTo (new Vector2 (Screen.Width * 0.5f, iconSize * 3.68f));
			hardScoreRend.SetScale (textScale);

			GameObject hardLevelObj = new GameObject (GameManager.CurrentScene);
			TextRenderer hardLevelRend = new TextRenderer ("", textColor, Fonts.MainFont);
			hardLevelRend.SetCenterAlignment ();
			hardLevelObj.AddComponent (hardLevelRend);
			hardLevelObj.transform.MoveTo (new Vector2 (Screen.Width * 0.5f + iconSize, iconSize * 3.68f));
			hardLevelRend.SetScale (textScale);

			easyScoreRend.SetText (PlayerPrefs.GetInt ("easyScore").ToString ());
			// Stored levels are shown one higher, so a saved 0 reads "#1". The medium row reads
			// the "normal" keys.
			easyLevelRend.SetText ("#" + (PlayerPrefs.GetInt ("easyLevel") + 1));
			mediumScoreRend.SetText (PlayerPrefs.GetInt ("normalScore").ToString ());
			mediumLevelRend.SetText ("#" + (PlayerPrefs.GetInt ("normalLevel") + 1));
			hardScoreRend.SetText (PlayerPrefs.GetInt ("hardScore").ToString ());
			hardLevelRend.SetText ("#" + (PlayerPrefs.GetInt ("hardLevel") + 1));
		}

		static void PressMusic ()
		{
			// The sprite is chosen from musicOn as read after SetMusic, so it shows the state
			// AudioManager actually holds rather than the one requested. PressAudio follows the
			// same pattern.
			AudioManager.SetMusic (!AudioManager.musicOn);
			Sprite music = AudioManager.musicOn ? Resources.MusicButton : Resources.MusicButtonOff;
			musicButton.SetSprite (music);
		}

		static void PressAudio ()
		{
			AudioManager.SetAudio (!AudioManager.audioOn);
			Sprite fx = AudioManager.audioOn ? Resources.AudioButton : Resources.AudioButtonOff;
			audioButton.SetSprite (fx);
		}

		static void PressBack ()
		{
			// Goes back by rebuilding the main menu scene, which also repeats its ad calls.
			MainMenu.Init ();
		}
	}
}
