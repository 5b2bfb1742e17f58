/*
 * Draws a string with a SpriteFont at the owning GameObject's world transform, either from its
 * top-left corner or centered, and optionally split into lines by WrapText. Sizes come from
 * MeasureString times the parent's X scale times Scale, the same product that GetWidth, GetHeight,
 * Bounds and Draw all use. The component must be attached before sizing or drawing, because those
 * read parentObject.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LanriZo
{
    public class TextRenderer : Component
    {
        public string Text { get; private set; }
        public SpriteFont Font { get; private set; }
        public Color Color { get; private set; }
        public float Scale { get; private set; }
        /// <summary>
        /// Holds the color as last set, kept apart from Color so that alpha changes always start
        /// from it and never compound.
        /// </summary>
        private Color realColor;

        /// <summary>
        /// Null unless WrapText split the text; Draw then renders these lines instead of Text.
        /// </summary>
        private List<string> multilineText;

        private bool isCentered;

        public TextRenderer()
        {
            Scale = 1.0f;
            RenderManager.SetChanged(true);
        }

        public TextRenderer(string text, Color color, SpriteFont font)
        {
            Text = text;
            realColor = color;
            Color = color;
            Font = font;
            Scale = 1.0f;
            RenderManager.SetChanged(true);
        }

        public void SetText(string text)
        {
            Text = text;
            // Old wrapped lines are dropped, so call WrapText again to wrap the new text.
            multilineText = null;
            RenderManager.SetChanged(true);
        }

        public void SetColor(Color color)
        {
            realColor = color;
            Color = color;
            RenderManager.SetChanged(true);
        }

        public void SetScale(float scale)
        {
            Scale = scale;
            RenderManager.SetChanged(true);
        }

        public void SetAlpha(float alpha)
        {
            // SetAlpha(0.5) followed by SetAlpha(1) brings back the original color.
            Color = realColor * alpha;

            RenderManager.SetChanged(true);
        }

        /// <summary>
        /// Chooses Scale so that the text's drawn width equals targetWidth: a string measuring 80,
        /// with parent scale 1 and target 120, gets Scale 1.5. It uses the current Text, so call it
        /// after SetText to fit a particular label.
        /// </summary>
        public void SetDynamicSize(float targetWidth)
        {
            Vector2 size = Font.MeasureString(Text);
            size *= parentObject.realTransform.Scale.X;
            Scale = targetWidth / size.X;
            RenderManager.SetChanged(true);
        }

        public float GetWidth()
        {
            return Font.MeasureString(Text).X * parentObject.realTransform.Scale.X * Scale;
        }

        public float GetHeight()
        {
            return Font.MeasureString(Text).Y * parentObject.realTransform.Scale.X * Scale;
        }

        /// <summary>
        /// Hit box centered on the parent position and 1.6 times the text size: width 100 and
        /// height 40 at (500,300) give RectF(420, 268, 160, 64).
        /// </summary>
        public RectF Bounds
        {
            get {
                float textWidth = GetWidth();
                float textHeight = GetHeight();
                return new RectF(parentObject.realTransform.Position.X - textWidth * 0.8f, parentObject.realTransform.Position.Y - textHeight * 0.8f, textWidth * 1.6f, textHeight * 1.6f);
            }
        }

        public float GetWidth(string text)
        {
            return Font.MeasureString(text).X * parentObject.realTransform.Scale.X * Scale;
        }

        public void SetCenterAlignment()
        {
            isCentered = true;
            RenderManager.SetChanged(true);
        }

        /// <summary>
        /// Greedy wrap: a word joins the current line if the line width so far plus the word's own
        /// width stays under maxLineWidth, and each placed word also counts a trailing space.
        /// Example with max 100, space 5 and words 40, 40, 30: line one takes the first two words
        /// (width 90), and the third word starts line two.
        /// </summary>
        public void WrapText(float maxLineWidth)
        {
            float currentLineWidth = 0;
            float blankSpaceWidth = GetWidth(" ");
            string[] words = Text.Split(' ');
            StringBuilder lineBuilder = new StringBuilder();

            // Text that already fits leaves multilineText untouched.
            if(GetWidth() < maxLineWidth)
            {
                return;
            }

            multilineText = new List<string>();

            for (int i = 0; i< words.Length; i++)
            {
                float wordWidth = GetWidth(words[i]);
                if (currentLineWidth + wordWidth < maxLineWidth)
                {
                    lineBuilder.Append(words[i] + " ");
                    currentLineWidth += wordWidth + blankSpaceWidth;
                }
                
                else
                {
                    multilineText.Add(lineBuilder.ToString());
                    lineBuilder = new StringBuilder();
                    lineBuilder.Append(words[i] + " ");
                    currentLineWidth = wordWidth + blankSpaceWidth;
                }
            }

            // Flushes the last line; every line keeps a trailing space.
            multilineText.Add(lineBuilder.ToString());
            RenderManager.SetChanged(true);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!isActive) return;
            if (isCentered)
            {
                if (multilineText != null)
                {
                    // Block height is the first line's height times the line count times 1.2. Half
                    // of it is subtracted so the block is vertically centered on the position.
                    float distanceTillMiddle = Font.MeasureString(multilineText[0]).Y * parentObject.realTransform.Scale.X * Scale;
                    distanceTillMiddle *= multilineText.Count;
                    distanceTillMiddle *= 1.2f;
                    float distanceFromMiddle = 0;
                    for (int i = 0; i < multilineText.Count; i++)
                    {
                        Vector2 size = Font.MeasureString(multilineText[i]) * parentObject.realTransform.Scale.X * Scale;
                        // Each line is centered horizontally on its own width and moved down 1.2
                        // line heights from the previous one.
                        spriteBatch.DrawString(Font, multilineText[i], parentObject.realTransform.Position - size * 0.5f - new Vector2(0,distanceTillMiddle * 0.5f) + new Vector2(0, distanceFromMiddle), Color, parentObject.realTransform.Rotation, Vector2.Zero, parentObject.realTransform.Scale * Scale, SpriteEffects.None, 0.1f);
                        distanceFromMiddle += size.Y * 1.2f;
                    }
                }
                else
                {
                    Vector2 size = Font.MeasureString(Text) * parentObject.realTransform.Scale.X * Scale;
                    spriteBatch.DrawString(Font, Text, parentObject.realTransform.Position - size * 0.5f, Color, parentObject.realTransform.Rotation, Vector2.Zero, parentObject.realTransform.Scale * Scale, SpriteEffects.None, 0.1f);
                }
            }
            else
            {
                // Uncentered text puts its top-left corner at the position.
                spriteBatch.DrawString(Font, Text, parentObject.realTransform.Position, Color, parentObject.realTransform.Rotation, Vector2.Zero, parentObject.realTransform.Scale * Scale, SpriteEffects.None, 0.1f);
            }
        }
    }
}
