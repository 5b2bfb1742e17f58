/*
 * Global slots for three shared textures, each null until assigned.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Symbolics
{
	public static class Textures
	{
		public static Texture2D mainTexture;
		public static Texture2D menuTexture;
		public static Texture2D splashTexture;
	}
}
