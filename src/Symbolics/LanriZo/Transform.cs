/*
 * Mutable position, scale and rotation of one GameObject, with helpers that keep the rotation's
 * magnitude wrapped below 360.
 */
using Microsoft.Xna.Framework;
using System;

namespace LanriZo
{
    public class Transform
    {
        public Vector2 Position, Scale;
        public float Rotation;

        public Transform()
        {
            Position = Vector2.Zero;
            Scale = Vector2.One;
            Rotation = 0;
        }

        public void MoveTo(Vector2 position)
        {
            Position = position;
        }

        public void MoveBy(Vector2 vector)
        {
            Position += vector;
        }

        public void SetScale(float scale)
        {
            Scale = Vector2.One * scale;
        }

        public void SetScale(Vector2 scale)
        {
            Scale = scale;
        }

        public void ScaleBy(float scale)
        {
            Scale *= scale;
        }

        public void SetRotation(float degrees)
        {
            // C# remainder keeps the sign: 370 becomes 10, and -30 stays -30.
            Rotation = degrees % 360;
        }

        public void RotateBy(float degrees)
        {
            Rotation = (Rotation + degrees) % 360;
        }

        /// <summary>
        /// Rotates the position about point by degrees, converted to radians for the trigonometry,
        /// then turns the object's own rotation by the same amount. For example, (2,0) rotated
        /// around (0,0) by 90 lands near (0,2), and the rotation goes up by 90.
        /// </summary>
        public void RotateAroundPoint(Vector2 point, float degrees)
        {
            double angle = (Math.PI * degrees) / 180.0;
            Vector2 newPosition;
            newPosition.X = (float)(Math.Cos(angle) * (Position.X - point.X) - Math.Sin(angle) * (Position.Y - point.Y) + point.X);
            newPosition.Y = (float)(Math.Sin(angle) * (Position.X - point.X) + Math.Cos(angle) * (Position.Y - point.Y) + point.Y);
            Position = newPosition;
            RotateBy(degrees);
        }
    }
}
