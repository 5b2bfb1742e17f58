/*
 * Holds every sprite the game draws, each cut from one of three textures by a Rectangle given as
 * x, y, width and height. The static initializers read Textures.mainTexture, menuTexture and
 * splashTexture when Resources is initialized, which happens no later than the first use of any
 * member, so those textures must already be loaded by then. The menu screens and MenuImage look
 * sprites up by field name or by array index.
 */
using LanriZo;
using Microsoft.Xna.Framework;

namespace Symbolics
{
	public static class Resources
	{
		/// <summary>
		/// Twelve 256x256 cells of mainTexture; any index used with this array must stay within 0
		/// to 11.
		/// </summary>
		public static Sprite[] TileColors =
		{
			new Sprite (Textures.mainTexture, new Rectangle (1148, 1356, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1074, 574, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1648, 574, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1648, 287, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (861, 1643, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (861, 1356, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (787, 574, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (787, 287, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (624, 1017, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (574, 1643, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (574, 1356, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (337, 1017, 256, 256), 256f),
		};

		/// <summary>
		/// Twenty-two cuts of differing width and height, all smaller than the 256 cells, yet
		/// passed the same 256f third argument as the full tiles. Valid indices are 0 to 21.
		/// </summary>
		public static Sprite[] TileSymbols =
		{
			new Sprite (Textures.mainTexture, new Rectangle (1883, 1140, 82, 112), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1531, 861, 112, 110), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1772, 1140, 80, 124), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1722, 1750, 132, 86), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1074, 861, 132, 120), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1237, 861, 124, 120), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1403, 1930, 106, 118), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1674, 861, 132, 92), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (932, 1930, 128, 104), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (773, 1930, 128, 106), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1091, 1930, 114, 116), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (449, 1930, 136, 110), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1236, 1930, 136, 96), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1392, 861, 108, 116), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (616, 1930, 126, 114), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1677, 1930, 124, 94), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1540, 1930, 106, 116), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1885, 1750, 92, 88), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1837, 861, 140, 70), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1935, 287, 70, 112), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1881, 1591, 88, 110), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1832, 1930, 90, 110), 256f),
		};

		/// <summary>
		/// Four more 256x256 cells of mainTexture, indices 0 to 3.
		/// </summary>
		public static Sprite[] Garbage =
		{
			new Sprite (Textures.mainTexture, new Rectangle (911, 1017, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (0, 1643, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1361, 574, 256, 256), 256f),
			new Sprite (Textures.mainTexture, new Rectangle (1435, 1356, 256, 256), 256f),
		};

		/// <summary>
		/// MenuImage reads indices 0 and 1, so both entries must stay. They are 900x900 cuts of
		/// menuTexture with a third argument of 1024f instead of 256f.
		/// </summary>
		public static Sprite[] MenuImages =
		{
			new Sprite (Textures.menuTexture, new Rectangle (0, 931, 900, 900), 1024f),
			new Sprite (Textures.menuTexture, new Rectangle (0, 0, 900, 900), 1024f),
		};

		/// <summary>
		/// From here on these are single sprites: those up to AudioButton come from menuTexture and
		/// the rest up to White from mainTexture. Most pass 256f as the third argument; the
		/// exceptions are noted where they appear.
		/// </summary>
		public static Sprite DialogBox = new Sprite (Textures.menuTexture, new Rectangle (931, 0, 750, 512), 256f);
		public static Sprite LoadingImage = new Sprite (Textures.menuTexture, new Rectangle (931, 543, 1024, 256), 256f);
		/// <summary>
		/// Three cells wide (768) yet keeps 256f, unlike GameMenuBar below, whose argument matches
		/// its width.
		/// </summary>
		public static Sprite PlayButton = new Sprite (Textures.menuTexture, new Rectangle (931, 830, 768, 256), 256f);
		public static Sprite EasySymbol = new Sprite (Textures.menuTexture, new Rectangle (931, 1117, 256, 256), 256f);
		public static Sprite MediumButton = new Sprite (Textures.menuTexture, new Rectangle (931, 1404, 256, 256), 256f);
		public static Sprite SettingsButton = new Sprite (Textures.menuTexture, new Rectangle (931, 1691, 256, 256), 256f);
		/// <summary>
		/// The Off and on variants of the music and audio buttons are separate cells;
		/// SettingsScreen swaps between them according to AudioManager's flags.
		/// </summary>
		public static Sprite MusicButtonOff = new Sprite (Textures.menuTexture, new Rectangle (1218, 1117, 256, 256), 256f);
		public static Sprite MusicButton = new Sprite (Textures.menuTexture, new Rectangle (1218, 1404, 256, 256), 256f);
		public static Sprite NormalSymbol = new Sprite (Textures.menuTexture, new Rectangle (1218, 1691, 256, 256), 256f);
		public static Sprite HowToPlayButton = new Sprite (Textures.menuTexture, new Rectangle (1505, 1117, 256, 256), 256f);
		public static Sprite HardButton = new Sprite (Textures.menuTexture, new Rectangle (1505, 1404, 256, 256), 256f);
		public static Sprite ExitButton = new Sprite (Textures.menuTexture, new Rectangle (1505, 1691, 256, 256), 256f);
		public static Sprite EasyButton = new Sprite (Textures.menuTexture, new Rectangle (1712, 0, 256, 256), 256f);
		public static Sprite BackButton = new Sprite (Textures.menuTexture, new Rectangle (1730, 830, 256, 256), 256f);
		public static Sprite AudioButtonOff = new Sprite (Textures.menuTexture, new Rectangle (1792, 1117, 256, 256), 256f);
		public static Sprite HardSymbol = new Sprite (Textures.menuTexture, new Rectangle (1792, 1404, 256, 256), 256f);
		public static Sprite AudioButton = new Sprite (Textures.menuTexture, new Rectangle (1792, 1691, 256, 256), 256f);
		/// <summary>
		/// Spans the full 2048-pixel width of its cut and passes 2048f rather than 256f.
		/// </summary>
		public static Sprite GameMenuBar = new Sprite (Textures.mainTexture, new Rectangle (0, 0, 2048, 256), 2048f);
		public static Sprite TutorialBox = new Sprite (Textures.mainTexture, new Rectangle (0, 287, 756, 424), 256f);
		public static Sprite TutorialMessage = new Sprite (Textures.mainTexture, new Rectangle (0, 742, 706, 244), 256f);
		public static Sprite GlowTile = new Sprite (Textures.mainTexture, new Rectangle (0, 1017, 306, 308), 256f);
		public static Sprite GameMusicButton = new Sprite (Textures.mainTexture, new Rectangle (0, 1356, 256, 256), 256f);
		public static Sprite GameAudioButtonOff = new Sprite (Textures.mainTexture, new Rectangle (287, 1356, 256, 256), 256f);
		public static Sprite GameAudioButton = new Sprite (Textures.mainTexture, new Rectangle (287, 1643, 256, 256), 256f);
		public static Sprite GameMusicButtonOff = new Sprite (Textures.mainTexture, new Rectangle (1074, 287, 256, 256), 256f);
		public static Sprite BonusTile = new Sprite (Textures.mainTexture, new Rectangle (1148, 1643, 256, 256), 256f);
		public static Sprite EmptyTileFilled = new Sprite (Textures.mainTexture, new Rectangle (1198, 1017, 256, 256), 256f);
		public static Sprite EmptyTile = new Sprite (Textures.mainTexture, new Rectangle (1361, 287, 256, 256), 256f);
		public static Sprite HomeButton = new Sprite (Textures.mainTexture, new Rectangle (1435, 1643, 256, 256), 256f);
		public static Sprite RestartButton = new Sprite (Textures.mainTexture, new Rectangle (1485, 1017, 256, 256), 256f);
		public static Sprite ScoreImage = new Sprite (Textures.mainTexture, new Rectangle (1722, 1356, 228, 204), 256f);
		public static Sprite HighScoreImage = new Sprite (Textures.mainTexture, new Rectangle (0, 1930, 418, 108), 256f);
		public static Sprite DialogButton = new Sprite (Textures.mainTexture, new Rectangle (787, 861, 256, 126), 256f);
		/// <summary>
		/// A 128x128 cell with a third argument of 128f, again equal to its width.
		/// </summary>
		public static Sprite White = new Sprite (Textures.mainTexture, new Rectangle (1722, 1591, 128, 128), 128f);
		public static Sprite Tick = new Sprite (Textures.mainTexture, new Rectangle (1772, 1017, 118, 92), 256f);
		/// <summary>
		/// The only sprite taken from splashTexture: a 512x512 cell with a third argument of 768f.
		/// </summary>
		public static Sprite SplashImage = new Sprite (Textures.splashTexture, new Rectangle (0, 0, 512, 512), 768f);
	}
}
