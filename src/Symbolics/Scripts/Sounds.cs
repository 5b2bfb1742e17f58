/*
 * Global slots for the background song and four sound effects, each null until something assigns
 * it.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Symbolics
{
	public static class Sounds
	{
		public static Song gameMusic;
		public static SoundEffect skipTile;
		public static SoundEffect placeTile;
		public static SoundEffect passLevel;
		public static SoundEffect clearRow;
	}
}
