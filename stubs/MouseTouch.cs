// Stand-in for the phone's touch screen: DesktopGL turns no mouse input into touches, so the left mouse button
// is handed to MonoGame's TouchPanel as the finger, as TouchPanel.EnableMouseTouchPoint promises.
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Android.App
{
    sealed class MouseTouch : GameComponent
    {
        readonly object touchPanelState;
        readonly MethodInfo addEvent;
        bool wasPressed;

        MouseTouch(Game game) : base(game)
        {
            touchPanelState = typeof(GameWindow).GetField("TouchPanelState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Window);
            addEvent = touchPanelState.GetType().GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Instance,
                new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) });
        }

        internal static void Attach()
        {
            var game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (game == null)
                return;
            TouchPanel.EnableMouseTouchPoint = true;
            game.Components.Add(new MouseTouch(game));
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool isPressed = mouse.LeftButton == ButtonState.Pressed;
            if (isPressed || wasPressed)
            {
                var state = !wasPressed ? TouchLocationState.Pressed : isPressed ? TouchLocationState.Moved : TouchLocationState.Released;
                // Only touch id 0 from the left button is sent, so unlike a phone no second finger
                // exists.
                addEvent.Invoke(touchPanelState, new object[] { 0, state, mouse.Position.ToVector2(), true });
            }
            wasPressed = isPressed;
        }
    }
}
