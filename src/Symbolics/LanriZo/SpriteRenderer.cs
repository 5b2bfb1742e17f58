/*
 * Draws a Sprite at the owning GameObject's world transform and reports its screen bounds for hit
 * tests. It must be attached with AddComponent before Draw or Bounds is used, because both read
 * parentObject.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LanriZo
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; private set; }
        public Color color { get; private set; }
        public float zOrder { get; private set; }

        private Transform transform
        {
            get { return parentObject.realTransform; }
        }

        public SpriteRenderer(Sprite sprite, float zOrder = 0)
        {
            this.sprite = sprite;
            this.zOrder = zOrder;
            color = Color.White;
            RenderManager.SetChanged(true);
        }

        public void SetZOrder(float zOrder)
        {
            this.zOrder = zOrder;
            RenderManager.SetChanged(true);
        }

        /// <summary>
        /// Scales opaque white, so RGB drops along with alpha. Values above 1 are clamped, and
        /// other values pass through.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            if(alpha > 1f)
            {
                alpha = 1f;
            }

            color = Color.White * alpha;
            RenderManager.SetChanged(true);
        }

        /// <summary>
        /// Darkens RGB while forcing alpha back to 255, so 0.9 gives a slightly gray tint that
        /// stays opaque.
        /// </summary>
        public void SetColorMultiplier(float multiplier)
        {
            Color newColor = Color.White * multiplier;
            newColor.A = 255;
            color = newColor;
            RenderManager.SetChanged(true);
        }

        public void SetSprite(Sprite sprite)
        {
            this.sprite = sprite;
            RenderManager.SetChanged(true);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if(!isActive)
            {
                return;
            }
            // The drawn scale is the transform scale divided by pixelsPerUnit, and zOrder is the
            // layer depth.
            spriteBatch.Draw(sprite.texture, transform.Position, sprite.source, color, transform.Rotation, sprite.pivot, transform.Scale / sprite.pixelsPerUnit, SpriteEffects.None, zOrder);
        }

        /// <summary>
        /// Axis-aligned box around the drawn sprite, ignoring rotation. Sprite always centers the
        /// pivot, so Width - pivot.X is half the width. Example: a 200×100 source with scale
        /// (100,100), 100 per unit and position (300,400) gives RectF(200, 350, 200, 100).
        /// </summary>
        public RectF Bounds
        {
            get {
                return new RectF(
                    transform.Position.X - (sprite.source.Width - sprite.pivot.X) * transform.Scale.X / sprite.pixelsPerUnit, 
                    transform.Position.Y - (sprite.source.Height - sprite.pivot.Y) * transform.Scale.Y / sprite.pixelsPerUnit, 
                    sprite.source.Width * transform.Scale.X / sprite.pixelsPerUnit, 
                    sprite.source.Height * transform.Scale.Y / sprite.pixelsPerUnit);
            }
        }
    }
}
