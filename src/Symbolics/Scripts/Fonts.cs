/*
 * Global slot for the shared sprite font; it stays null until assigned.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Symbolics
{
	public static class Fonts
	{
		public static SpriteFont MainFont;
	}
}
