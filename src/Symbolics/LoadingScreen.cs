/*
 * Replaces the current scene with one that holds only a centred loading image, then runs the given
 * action about 300 ms later, after that scene has been drawn. Show returns at once. The action
 * runs afterwards, and exceptions from it cannot reach the caller.
 */
using LanriZo;
using Microsoft.Xna.Framework;
using System;
using System.Threading.Tasks;

namespace Symbolics
{
    public static class LoadingScreen
    {
        public static void Show(Action action)
        {
            GameManager.CurrentScene = new Scene();

            GameObject loadScreenImage = new GameObject(GameManager.CurrentScene);
            loadScreenImage.AddComponent(new SpriteRenderer(Resources.LoadingImage, 0f));
            loadScreenImage.transform.MoveTo(new Vector2(Screen.Width * 0.5f, Screen.Height * 0.5f));
            loadScreenImage.transform.SetScale(Screen.Width * 0.1f);

            ProceedToGame(action);
        }

        static async void ProceedToGame(Action action)
        {
            await Task.Delay(300);

            action.Invoke();
        }
    }
}
