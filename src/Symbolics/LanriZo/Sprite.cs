/*
 * Describes a region of a texture, with its pivot fixed at the region's center and a pixelsPerUnit
 * divisor that SpriteRenderer applies to the transform's scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LanriZo
{
    public class Sprite
    {
        public Texture2D texture { get; private set; }
        public Rectangle source { get; private set; }
        public float pixelsPerUnit { get; private set; }
        
        public Vector2 pivot { get; private set; }


        public Sprite(Texture2D texture, Rectangle source, float pixelsPerUnit = 100.0f)
        {
            this.texture = texture;
            this.source = source;
            // A 200×100 source gets pivot (100, 50).
            pivot = new Vector2(source.Width / 2f, source.Height / 2f);
            this.pixelsPerUnit = pixelsPerUnit;
            RenderManager.SetChanged(true);
        }
    }
}
