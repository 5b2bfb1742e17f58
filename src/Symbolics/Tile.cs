/*
 * Builds game objects drawn as a background sprite, with a symbol sprite on top only for tiles
 * made from symbol and colour indices into Resources tables. Static factories make the special
 * kinds, which have flags instead of a symbol. The static scale must be set before any tile is
 * built, because construction applies it.
 */
using LanriZo;
using Microsoft.Xna.Framework.Graphics;

namespace Symbolics
{
	public class Tile : GameObject
	{
		/// <summary>
		/// Read only in the constructor, so changing it later leaves existing tiles at their old
		/// size.
		/// </summary>
		public static float scale;

		public bool isEmpty { get; private set; }
		public bool isBonus { get; private set; }
		public bool isGlow { get; private set; }
		public int symbol { get; private set; }
		public int color { get; private set; }

		private SpriteRenderer backRenderer;
		private SpriteRenderer symbolRenderer;

		/// <summary>
		/// Leaves both renderers null, so Draw draws nothing for a tile built this way.
		/// </summary>
		public Tile()
		{
		}

		/// <summary>
		/// Chains to the private constructor first, so the coloured background exists before the
		/// symbol renderer is added.
		/// </summary>
		public Tile(Scene scene, int symbol, int color) : this(scene, Resources.TileColors[color])
		{
			this.symbol = symbol;
			this.color = color;

			symbolRenderer = new SpriteRenderer(Resources.TileSymbols[symbol], 0.5f);
			symbolRenderer.SetParentObject(this);
		}

		private Tile(Scene scene, Sprite sprite) : base(scene)
		{
			backRenderer = new SpriteRenderer(sprite, 0.6f);
			backRenderer.SetParentObject(this);

			transform.SetScale(scale);
		}

		public static Tile Bonus(Scene scene)
		{
			// Here symbol and color stay 0 and no symbol renderer exists, so the flags, not
			// symbol, tell special tiles apart.
			return new Tile(scene, Resources.BonusTile) { isBonus = true };
		}

		public static Tile Empty(Scene scene)
		{
			return new Tile(scene, Resources.EmptyTile) { isEmpty = true };
		}

		public static Tile FilledEmpty(Scene scene)
		{
			return new Tile(scene, Resources.EmptyTileFilled) { isEmpty = true };
		}

		public static Tile GlowTile(Scene scene)
		{
			// A glow tile is also flagged empty, so any isEmpty check takes glow tiles in too.
			return new Tile(scene, Resources.GlowTile) { isEmpty = true, isGlow = true };
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			if (!isActive || backRenderer == null)
				return;

			backRenderer.Draw(spriteBatch);

			if (symbolRenderer != null)
				symbolRenderer.Draw(spriteBatch);
		}
	}
}
