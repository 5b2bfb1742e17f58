using System;
using System.IO;
using LanriZo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Symbolics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Symbolics.Tests
{
    // One game for the whole run, started as Activity1 starts it, in a data folder of its own.
    static class Device
    {
        public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "symbolics-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly Game1 Game;
        public static readonly Scene SceneAtStart;

        static Device()
        {
            Environment.SetEnvironmentVariable("ANDROID_DATA_DIR", DataDir);
            Activity1.Instance = new Activity1();
            Screen.Width = 480;
            Screen.Height = 800;
            Game = new Game1();
            Game.RunOneFrame();
            SceneAtStart = GameManager.CurrentScene;
        }

        public static string FilesDir
        {
            get { return Activity1.Instance.FilesDir.ToString(); }
        }

        public static void Tap(Vector2 position)
        {
            Frame(new TouchLocation(1, TouchLocationState.Pressed, position));
            Frame(new TouchLocation(1, TouchLocationState.Released, position));
        }

        public static void Frame(params TouchLocation[] touches)
        {
            Touch.GetTouches(new TouchCollection(touches));
            GameManager.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
        }
    }
}
