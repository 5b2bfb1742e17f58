/*
 * Float rectangle used for touch hit tests, plus a helper that scales an integer Rectangle.
 */
using Microsoft.Xna.Framework;

namespace LanriZo
{
    public class RectF
    {
        public float Left { get; private set; }
        public float Top { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }

        public RectF()
        {

        }

        public RectF(float left, float top, float width, float height) : this()
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Edges count as inside: Left 10 with Width 20 contains X values 10 through 30, and a
        /// negative width or height contains nothing.
        /// </summary>
        public bool Contains(Vector2 point)
        {
            return (Left <= point.X && Top <= point.Y && Left + Width >= point.X && Top + Height >= point.Y);
        }
        
        public override string ToString()
        {
            return "RectF - Left: " + Left + " Top: " + Top + " Width: " + Width + " Height: " + Height;
        }

        /// <summary>
        /// Multiplies the position as well as the size: (2,3,4,5) with scale 3 becomes (6,9,12,15).
        /// </summary>
        public static Rectangle ScaledRect(Rectangle rect, int scale)
        {
            return new Rectangle(rect.X * scale, rect.Y * scale, rect.Width * scale, rect.Height * scale);
        }
    }
}
