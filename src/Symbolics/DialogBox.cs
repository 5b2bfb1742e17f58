/*
 * Builds modal dialogs as a GameObject tree in the current scene: a box sprite centred on screen,
 * a wrapped text and one or two buttons attached as children. While isVisible is true,
 * GameManager.Update sends updates only here, so the scene below stops updating but is still
 * drawn. ShowEndGame plays a timed sequence that swaps text and a score image in 1.5-second steps,
 * then offers to restart or quit, and its buttons call Remove themselves. A dialog from
 * ShowMessage stays until something calls Remove, such as the button action. Only the newest
 * dialog is tracked.
 */
using LanriZo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Threading.Tasks;

namespace Symbolics
{
    public static class DialogBox
    {
        /// <summary>
        /// Shared by every dialog; each show call replaces it with the newest text renderer.
        /// </summary>
        static TextRenderer textRenderer;
        public static GameObject dialog { get; private set; }

        public static bool isVisible = false;

        public static void ShowMessage(string message, string buttonCenter, Action buttonAction)
        {
            dialog = new GameObject(GameManager.CurrentScene);
            dialog.AddComponent(new SpriteRenderer(Resources.DialogBox, 0.2f));
            // Scale follows screen width, so the box keeps the same relative size; for example, a
            // 1080 px wide screen gives a scale of 162.
            dialog.transform.Position = new Vector2(Screen.Width * 0.5f, Screen.Height * 0.5f);
            dialog.transform.SetScale(Screen.Width * 0.15f);

            Color textColor = new Color(61, 58, 89);

            GameObject messageText = new GameObject(GameManager.CurrentScene);
            // SetText below replaces the constructor text before any frame is drawn.
            textRenderer = new TextRenderer("9999", textColor, Fonts.MainFont);
            messageText.AddComponent(textRenderer);
            textRenderer.SetDynamicSize(Screen.Width * 0.09f);
            textRenderer.SetCenterAlignment();
            textRenderer.SetText(message);
            // Wraps at 30% of screen width, which is 324 px on a 1080 px screen.
            textRenderer.WrapText(Screen.Width * 0.3f);
            // The text sits 2% of screen height above the box centre, and the button sits 8% of
            // screen width below it (86.4 px at 1080 px).
            messageText.transform.MoveTo(dialog.transform.Position + new Vector2(0, Screen.Height * -0.02f));
            messageText.AttachToParent(dialog);

            Button centerButton = new Button(GameManager.CurrentScene, Resources.DialogButton, buttonAction);
            centerButton.transform.SetScale(Screen.Width * 0.15f);
            centerButton.transform.Position = dialog.transform.Position + new Vector2(0, Screen.Width * 0.08f);
            centerButton.SetZOrder(0.15f);
            centerButton.AddText(buttonCenter, Color.White);
            centerButton.AttachToParent(dialog);

            isVisible = true;
        }

        public static void ShowMessage(string message, string buttonLeft, string buttonRight, Action leftButtonAction, Action rightButtonAction)
        {
            dialog = new GameObject(GameManager.CurrentScene);
            dialog.AddComponent(new SpriteRenderer(Resources.DialogBox, 0.2f));
            dialog.transform.Position = new Vector2(Screen.Width * 0.5f, Screen.Height * 0.5f);
            dialog.transform.SetScale(Screen.Width * 0.15f);

            Color textColor = new Color(61, 58, 89);

            GameObject messageText = new GameObject(GameManager.CurrentScene);
            textRenderer = new TextRenderer("9999", textColor, Fonts.MainFont);
            messageText.AddComponent(textRenderer);
            textRenderer.SetDynamicSize(Screen.Width * 0.09f);
            textRenderer.SetCenterAlignment();
            textRenderer.SetText(message);
            textRenderer.WrapText(Screen.Width * 0.3f);
            messageText.transform.MoveTo(dialog.transform.Position + new Vector2(0, Screen.Height * -0.02f));
            messageText.AttachToParent(dialog);

            Button leftButton = new Button(GameManager.CurrentScene, Resources.DialogButton, leftButtonAction);
            leftButton.transform.SetScale(Screen.Width * 0.15f);
            // The two buttons are offset by ±8% of screen width sideways and 8% downward; at 1080
            // px that is ±86.4 px across and 86.4 px down.
            leftButton.transform.Position = dialog.transform.Position + new Vector2(-Screen.Width * 0.08f, Screen.Width * 0.08f);
            leftButton.SetZOrder(0.15f);
            leftButton.AddText(buttonLeft, Color.White);
            leftButton.AttachToParent(dialog);

            Button rightButton = new Button(GameManager.CurrentScene, Resources.DialogButton, rightButtonAction);
            rightButton.transform.SetScale(Screen.Width * 0.15f);
            rightButton.transform.Position = dialog.transform.Position + new Vector2(Screen.Width * 0.08f, Screen.Width * 0.08f);
            rightButton.SetZOrder(0.15f);
            rightButton.AddText(buttonRight, Color.White);
            rightButton.AttachToParent(dialog);

            isVisible = true;
        }

        public static void Remove()
        {
            // Returns early when there is no dialog, so repeated calls do nothing.
            if (dialog == null)
                return;

            // Clearing isVisible together with dialog keeps GameManager from calling Update on a
            // null dialog.
            isVisible = false;
            dialog.Destroy();
            dialog = null;
        }

        /// <summary>
        /// Dereferences dialog without a check; GameManager calls this only while isVisible is
        /// true, and every show path sets isVisible and dialog together.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            dialog.Update(gameTime);
            // Only direct children are updated here, not their own descendants.
            foreach (GameObject child in dialog.children)
            {
                child.Update(gameTime);
            }
        }

        /// <summary>
        /// Moves the dialog with a cubic ease-in: counter grows by 0.005 per 5 ms wait, so time is
        /// roughly in seconds, but the real length depends on how precise Task.Delay is.
        /// </summary>
        public static async Task MovementAnimation(Vector2 start, Vector2 end, float time)
        {
            dialog.transform.MoveTo(start);

            float counter = 0;
            Vector2 difference = end - start;
            while (counter < time)
            {
                float percentage = counter / time;

                // Example: at percentage 0.5 the dialog has covered only 0.125 of the distance; at
                // 0.9 it has covered 0.729.
                dialog.transform.MoveTo(difference * (percentage * percentage * percentage) + start);

                counter += 0.005f;
                await Task.Delay(5);
            }
            // The loop ends before percentage reaches 1, so this final move snaps the dialog
            // exactly onto end.
            dialog.transform.MoveTo(end);
        }

        /// <summary>
        /// An async void method, so the caller returns at the first delay while the sequence goes
        /// on; nothing can await it or catch its exceptions.
        /// </summary>
        public static async void ShowEndGame(bool isHighScore, int score)
        {
            // Set first, so the scene stops updating from the first frame of the sequence.
            isVisible = true;
            dialog = new GameObject(GameManager.CurrentScene);
            dialog.AddComponent(new SpriteRenderer(Resources.DialogBox, 0.2f));
            dialog.transform.Position = new Vector2(Screen.Width * 0.5f, Screen.Height * 0.5f);
            dialog.transform.SetScale(Screen.Width * 0.13f);

            Color textColor = new Color(61, 58, 89);
            Color endScoreColor = new Color(124, 128, 189);

            GameObject textObject = new GameObject(GameManager.CurrentScene);
            textRenderer = new TextRenderer("9999", textColor, Fonts.MainFont);
            textObject.AddComponent(textRenderer);
            textRenderer.SetDynamicSize(Screen.Width * 0.1f);
            textRenderer.SetCenterAlignment();
            textRenderer.WrapText(Screen.Width * 0.5f);
            textObject.transform.MoveTo(dialog.transform.Position);
            textObject.AttachToParent(dialog);
            if (isHighScore)
                textRenderer.SetText("HIGH SCORE!");
            else
                textRenderer.SetText("NICE TRY!");

            //wait
            await Task.Delay(1500);

            // Moves the text down 7% of screen width to make room for the score image placed 5%
            // above the centre.
            textObject.transform.MoveBy(new Vector2(0, Screen.Width * 0.07f));
            textRenderer.SetText(score.ToString());
            textRenderer.SetColor(endScoreColor);

            GameObject endGameObject = new GameObject(GameManager.CurrentScene);
            Sprite spriteUsed = isHighScore ? Resources.HighScoreImage : Resources.ScoreImage;
            SpriteRenderer spriteRenderer = new SpriteRenderer(spriteUsed, 0.15f);
            endGameObject.AddComponent(spriteRenderer);
            endGameObject.transform.SetScale(Screen.Width * 0.12f);
            endGameObject.transform.MoveTo(dialog.transform.Position + new Vector2(0, -Screen.Width * 0.05f));
            endGameObject.AttachToParent(dialog);

            //wait
            await Task.Delay(1500);

            endGameObject.DetachFromParent();
            endGameObject.Destroy();

            // From +7% the text moves up 12%, ending 5% of screen width above the centre, where
            // the image was.
            textObject.transform.MoveBy(new Vector2(0, -Screen.Width * 0.12f));
            textRenderer.SetText("TRY AGAIN?");

            Button leftButton = new Button(GameManager.CurrentScene, Resources.DialogButton,
                delegate 
                {
                    // Remove runs first, which clears isVisible, so the scene updates again when
                    // the restarted game begins.
                    Remove();
                    GameManager.RestartGame();
                });
            leftButton.transform.SetScale(Screen.Width * 0.15f);
            leftButton.transform.Position = dialog.transform.Position + new Vector2(-Screen.Width * 0.08f, Screen.Width * 0.05f);
            leftButton.SetZOrder(0.15f);
            leftButton.AddText("YES", Color.White);
            leftButton.AttachToParent(dialog);

            Button rightButton = new Button(GameManager.CurrentScene, Resources.DialogButton,
            delegate 
            {
                // Closes the dialog and returns to the main menu without saving the game.
                Remove();
                GameManager.QuitToMenu();
            });
            rightButton.transform.SetScale(Screen.Width * 0.15f);
            rightButton.transform.Position = dialog.transform.Position + new Vector2(Screen.Width * 0.08f, Screen.Width * 0.05f);
            rightButton.SetZOrder(0.15f);
            rightButton.AddText("NO", Color.White);
            rightButton.AttachToParent(dialog);
        }
    }
}
