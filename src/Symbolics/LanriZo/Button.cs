/*
 * Turns the first touch point into tap handling for one on-screen button that shows a sprite pair,
 * a single sprite, or text. Each frame Update picks the handler that matches how the button was
 * built. All three handlers run the same press-and-release cycle through isPressed and differ only
 * in the pressed look: a sprite swap, darkening, or half alpha. A touch must begin inside the
 * bounds to arm the button, and ButtonAction runs only if that touch is released inside them. Hit
 * tests go through Contains, which reads the bounds of the attached SpriteRenderer or
 * TextRenderer.
 */
using LanriZo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Linq;

namespace LanriZo
{
    public class Button : GameObject
    {
        /// <summary>
        /// Set when the first touch begins inside the bounds, and cleared on release, on an Invalid
        /// state, or when no touches remain. Sliding out while pressed keeps it set and only
        /// changes the look.
        /// </summary>
        private bool isPressed;
        public SpriteRenderer renderer;
        public TextRenderer textRenderer;
        private Sprite normalSprite;
        private Sprite pressedSprite;
        /// <summary>
        /// Runs only when an armed press is released inside the bounds, never on the press itself.
        /// </summary>
        private Action ButtonAction;
        /// <summary>
        /// Fixed by whichever constructor was used; Update dispatches on it.
        /// </summary>
        private ButtonType buttonType;

        /// <summary>
        /// Two-sprite button: normalSprite shows at rest and pressedSprite while the finger is held
        /// inside, drawn at layer depth 0.8.
        /// </summary>
        public Button(Scene scene, Sprite normalSprite, Sprite pressedSprite, Action ButtonAction) : base(scene)
        {
            renderer = new SpriteRenderer(normalSprite, 0.8f);
            AddComponent(renderer);
            this.normalSprite = normalSprite;
            this.pressedSprite = pressedSprite;
            this.ButtonAction = ButtonAction;
            buttonType = ButtonType.multiSprite;
            RenderManager.SetChanged(true);
        }

        /// <summary>
        /// Text-only button: renderer stays null, so Contains falls back to the text bounds.
        /// </summary>
        public Button(Scene scene, string text, Color textColor, Action buttonAction) : base(scene)
        {
            buttonType = ButtonType.text;
            AddText(text, textColor);
            ButtonAction = buttonAction;
        }

        /// <summary>
        /// Single-sprite button: the pressed look darkens the same sprite rather than swapping it.
        /// </summary>
        public Button(Scene scene, Sprite sprite, Action ButtonAction) : base(scene)
        {
            renderer = new SpriteRenderer(sprite, 0.8f);
            AddComponent(renderer);
            this.normalSprite = sprite;
            this.ButtonAction = ButtonAction;
            buttonType = ButtonType.singleSprite;
            RenderManager.SetChanged(true);
        }

        public void AddText(string buttonText, Color buttonTextColor)
        {
            // Scale is fitted to the width of the placeholder "9999" before the real label is set,
            // so every text button sized here shares one font scale whatever the length of its
            // label.
            textRenderer = new TextRenderer("9999", buttonTextColor, Symbolics.Fonts.MainFont);
            // Must come before SetDynamicSize, which reads the parent's transform through the
            // parentObject that AddComponent sets.
            AddComponent(textRenderer);
            // The target width is 9% of Screen.Width; for example, a screen 1080 wide gives 97.2.
            textRenderer.SetDynamicSize(Screen.Width*0.09f);
            textRenderer.SetCenterAlignment();
            textRenderer.SetText(buttonText);
            RenderManager.SetChanged(true);
        }

        public void SetZOrder(float order)
        {
            renderer.SetZOrder(order);
            RenderManager.SetChanged(true);
        }

        /// <summary>
        /// Updating normalSprite as well keeps later releases and cancels from reverting to the old
        /// sprite.
        /// </summary>
        public void SetSprite(Sprite normalSprite)
        {
            this.normalSprite = normalSprite;
            renderer.SetSprite(normalSprite);
            RenderManager.SetChanged(true);
        }

        /// <summary>
        /// Sprite bounds win when both renderers exist, as on a sprite button that also got
        /// AddText; with neither renderer, nothing is hit.
        /// </summary>
        private bool Contains(Vector2 point)
        {
            if (renderer != null)
            {
                return renderer.Bounds.Contains(point);
            }
            
            else if (textRenderer != null)
            {
                return textRenderer.Bounds.Contains(point);
            }
            
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Press cycle with sprite swapping. Trace: a finger down inside arms the button and shows
        /// pressedSprite; dragging out shows normalSprite but keeps it armed; dragging back in
        /// shows pressedSprite again; lifting inside resets and calls ButtonAction, while lifting
        /// outside only resets.
        /// </summary>
        private void HandleMultiSprite()
        {
            if (!isPressed)
            {
                // Only touch index 0 is ever examined, so other fingers are ignored.
                if (Touch.Count == 0)
                {
                    return;
                }
                TouchLocation touch = Touch.GetTouch(0);

                if (Contains(touch.Position))
                {
                    // Only a touch that starts here arms the button; a finger that slides in from
                    // elsewhere arrives as Moved and is ignored.
                    if (touch.State == TouchLocationState.Pressed)
                    {
                        isPressed = true;
                        renderer.SetSprite(pressedSprite);
                    }
                }
            }
            else
            {
                // The touches vanished without a Released state being seen, so the press is
                // cancelled without firing.
                if (Touch.Count == 0)
                {
                    isPressed = false;
                    renderer.SetSprite(normalSprite);
                    return;
                }

                TouchLocation touch = Touch.GetTouch(0);
                switch (touch.State)
                {
                    case TouchLocationState.Invalid:
                        isPressed = false;
                        renderer.SetSprite(normalSprite);
                        break;
                    case TouchLocationState.Moved:
                        if (Contains(touch.Position))
                        {
                            renderer.SetSprite(pressedSprite);
                        }
                        else
                        {
                            renderer.SetSprite(normalSprite);
                        }
                        break;
                    case TouchLocationState.Pressed:
                        if (Contains(touch.Position))
                        {
                            renderer.SetSprite(pressedSprite);
                        }
                        else
                        {
                            renderer.SetSprite(normalSprite);
                        }
                        break;
                    // State is reset before the action runs, and the action fires only if the
                    // finger lifted within the bounds.
                    case TouchLocationState.Released:
                        isPressed = false;
                        renderer.SetSprite(normalSprite);
                        if (Contains(touch.Position))
                        {
                            ButtonAction();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same cycle as HandleMultiSprite, but the held look multiplies the sprite color by 0.9,
        /// and a successful tap also plays a sound.
        /// </summary>
        private void HandleSingleSprite()
        {
            if (!isPressed)
            {
                if (Touch.Count == 0)
                {
                    return;
                }
                TouchLocation touch = Touch.GetTouch(0);

                if (Contains(touch.Position))
                {
                    if (touch.State == TouchLocationState.Pressed)
                    {
                        isPressed = true;
                        renderer.SetColorMultiplier(0.9f);
                    }
                }
            }
            else
            {
                if (Touch.Count == 0)
                {
                    isPressed = false;
                    renderer.SetColorMultiplier(1);
                    return;
                }

                TouchLocation touch = Touch.GetTouch(0);
                switch (touch.State)
                {
                    case TouchLocationState.Invalid:
                        isPressed = false;
                        renderer.SetColorMultiplier(1);
                        break;
                    case TouchLocationState.Moved:
                        if (Contains(touch.Position))
                        {
                            renderer.SetColorMultiplier(0.9f);
                        }
                        else
                        {
                            renderer.SetColorMultiplier(1);
                        }
                        break;
                    case TouchLocationState.Pressed:
                        if (Contains(touch.Position))
                        {
                            renderer.SetColorMultiplier(0.9f);
                        }
                        else
                        {
                            renderer.SetColorMultiplier(1);
                        }
                        break;
                    case TouchLocationState.Released:
                        isPressed = false;
                        renderer.SetColorMultiplier(1);
                        if (Contains(touch.Position))
                        {
                            ButtonAction();
                            // Played after the action returns; the multi-sprite handler plays no
                            // sound.
                            Symbolics.AudioManager.PlayAudio(Symbolics.Sounds.skipTile);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same cycle again for text: holding inside drops the text to half alpha, a value of 1
        /// restores it, and a successful tap plays the same sound.
        /// </summary>
        private void HandleText()
        {
            if (!isPressed)
            {
                if (Touch.Count == 0)
                {
                    return;
                }
                TouchLocation touch = Touch.GetTouch(0);

                if (Contains(touch.Position))
                {
                    if (touch.State == TouchLocationState.Pressed)
                    {
                        isPressed = true;
                        textRenderer.SetAlpha(0.5f);
                    }
                }
            }
            else
            {
                if (Touch.Count == 0)
                {
                    isPressed = false;
                    textRenderer.SetAlpha(1f);
                    return;
                }

                TouchLocation touch = Touch.GetTouch(0);
                switch (touch.State)
                {
                    case TouchLocationState.Invalid:
                        isPressed = false;
                        textRenderer.SetAlpha(1f);
                        break;
                    case TouchLocationState.Moved:
                        if (Contains(touch.Position))
                        {
                            textRenderer.SetAlpha(0.5f);
                        }
                        else
                        {
                            textRenderer.SetAlpha(1f);
                        }
                        break;
                    case TouchLocationState.Pressed:
                        if (Contains(touch.Position))
                        {
                            textRenderer.SetAlpha(0.5f);
                        }
                        else
                        {
                            textRenderer.SetAlpha(1f);
                        }
                        break;
                    case TouchLocationState.Released:
                        isPressed = false;
                        textRenderer.SetAlpha(1f);
                        if (Contains(touch.Position))
                        {
                            ButtonAction();
                            Symbolics.AudioManager.PlayAudio(Symbolics.Sounds.skipTile);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Calls exactly one handler per frame, based on buttonType. base.Update is not called, so
        /// component updates are not forwarded from here.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if(buttonType == ButtonType.singleSprite)
            {
                HandleSingleSprite();
            }
            else if(buttonType == ButtonType.multiSprite)
            {
                HandleMultiSprite();
            }
            else if(buttonType == ButtonType.text)
            {
                HandleText();
            }
        }
    }
}
