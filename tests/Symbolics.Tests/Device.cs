using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Widget;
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
        /// <summary>
        /// A fresh folder for each run, so no prefs or saves from an earlier run are read.
        /// </summary>
        public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "symbolics-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly Game1 Game;
        public static readonly Scene SceneAtStart;

        // the board's layout on a 480x800 screen, as SymbolicsGame lays it out
        public static readonly float PieceSize = 480 * 0.9f / (1f + 7 * 0.96f);
        /// <summary>
        /// 1.5 pieces above the top place of the last column, about (428, 108).
        /// </summary>
        public static readonly Vector2 Bin = Cell(7, 0) - new Vector2(0, PieceSize * 1.5f);

        static Device()
        {
            // Set before Activity1 and Game1 are made; the old-prefs test puts its file under
            // DataDir.
            Environment.SetEnvironmentVariable("ANDROID_DATA_DIR", DataDir);
            Activity1.Instance = new Activity1();
            Activity1.RLayout = new RelativeLayout(Activity1.Instance);
            Screen.Width = 480;
            Screen.Height = 800;
            Game = new Game1();
            // One frame so the first scene exists before it is recorded.
            Game.RunOneFrame();
            SceneAtStart = GameManager.CurrentScene;
        }

        public static string FilesDir
        {
            get { return Activity1.Instance.FilesDir.ToString(); }
        }

        public static Vector2 Cell(int column, int row)
        {
            // A place's centre is a 24 px margin, plus half a piece, plus 0.96 piece per step; the
            // board starts 192 px down, so Cell(0, 0) ≈ (52, 192).
            return new Vector2(480 * 0.05f + PieceSize * 0.5f + PieceSize * column * 0.96f, 480 * 0.4f + PieceSize * row * 0.96f);
        }

        // the tutorial's 4x4 board, centred on the screen
        public static Vector2 TutorialCell(int column, int row)
        {
            // Four pieces across is about 217 px, so the tutorial's (0, 0) ≈ (159, 319).
            float edge = PieceSize * (1 + 3 * 0.96f);
            return new Vector2((480 - edge) * 0.5f, (800 - edge) * 0.5f) + new Vector2(PieceSize * 0.5f) + new Vector2(column, row) * PieceSize * 0.96f;
        }

        // a first start: no prefs yet
        public static void FreshInstall()
        {
            ToMenu();
            // The menu comes first and then the prefs go, so CheckForOldPrefs sees a start with
            // none, as after an install.
            File.Delete(Path.Combine(FilesDir, "prefs.dat"));
            GameManager.CheckForOldPrefs();
        }

        public static void Tap(float x, float y)
        {
            Tap(new Vector2(x, y));
        }

        public static void Tap(Vector2 position)
        {
            // A tap is two frames: pressed, then released at the same point.
            Frame(new TouchLocation(1, TouchLocationState.Pressed, position));
            Frame(new TouchLocation(1, TouchLocationState.Released, position));
        }

        public static void Frame(params TouchLocation[] touches)
        {
            Touch.GetTouches(new TouchCollection(touches));
            // Each frame stands for 16 ms of game time.
            GameManager.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
        }

        public static void WaitFor(Func<bool> condition, int seconds = 10)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                try
                {
                    // The game may be changing the scene while it is read; an
                    // InvalidOperationException counts as not yet, and the condition is tried
                    // again.
                    if (condition())
                        return;
                }
                catch (InvalidOperationException)
                {
                }
                Thread.Sleep(50);
            }
            // The failure message lists the texts on screen.
            Assert.Fail("timed out; on screen: " + string.Join(" / ", Texts()));
        }

        public static T[] Find<T>()
        {
            // Copied first so the query does not walk the scene's live list.
            return GameManager.CurrentScene.gameObjects.ToArray().OfType<T>().ToArray();
        }

        public static string[] Texts()
        {
            return GameManager.CurrentScene.gameObjects.ToArray().Where(o => o.components != null)
                .SelectMany(o => o.components.OfType<TextRenderer>()).Select(t => t.Text).ToArray();
        }

        // the white curtain of the tutorial's and the levels' fades is fully lifted, and the game takes taps again
        public static bool CurtainLifted()
        {
            bool lifted = GameManager.CurrentScene.gameObjects.ToArray().Where(o => o.components != null)
                .SelectMany(o => o.components.OfType<SpriteRenderer>()).Where(r => r.sprite == Resources.White).All(r => r.color.A == 0);
            // A short margin after the curtain lifts, before the caller taps.
            if (lifted)
                Thread.Sleep(100);
            return lifted;
        }

        public static void ToMenu()
        {
            DialogBox.Remove();
            GameManager.QuitToMenu();
        }

        public static string DialogText()
        {
            // Throws unless the dialog's first child holds exactly one text.
            return DialogBox.dialog.children[0].components.OfType<TextRenderer>().Single().Text;
        }

        // A board of empty places with the given tiles, saved for the difficulty, as the game saves one.
        public static SavedGame Board(Tile current, Tile next, params (int column, int row, Tile tile)[] tiles)
        {
            var board = new Tile[8, 8];
            for (int i = 0; i < 8; i++)
                for (int j = 0; j < 8; j++)
                    board[i, j] = Tile.Empty(new Scene());
            // Every place starts empty; a later entry for the same place replaces an earlier one.
            foreach (var t in tiles)
                board[t.column, t.row] = t.tile;
            // No place is gray and all counts are zero; the current and next tiles are as given.
            return new SavedGame(8, 8, board, new bool[8, 8], 0, 0, 0, 0, current, next);
        }

        public static Tile Of(int symbol, int color)
        {
            return new Tile(new Scene(), symbol, color);
        }

        // Leaves whatever is on screen for the main menu, then plays the difficulty, from its save when there is one.
        public static void Play(int difficulty, SavedGame saved = null)
        {
            ToMenu();
            // Marks the tutorial done; otherwise the first game would start with it.
            PlayerPrefs.SetInt("tutorialCompleted", 1);
            // Without this, a save that an earlier test left for this difficulty would be loaded.
            PlayerPrefs.DeleteSavedGame(difficulty);
            if (saved != null)
            {
                // The save carries the difficulty of the slot it is written to.
                saved.difficulty = difficulty;
                PlayerPrefs.SaveGame(saved, difficulty);
            }
            Choose(difficulty);
        }

        // from the main menu: Play, then the difficulty
        public static void Choose(int difficulty)
        {
            // Play sits at y = 800 − 264 = 536; the difficulties sit at 144, 312 and 480, Easy
            // first.
            Tap(480 * 0.5f, 800 - 96 * 2.75f);
            Tap(240, new[] { 144f, 312f, 480f }[difficulty]);
            Scene loading = GameManager.CurrentScene;
            // Waits until the loading scene is replaced and a game is set.
            WaitFor(() => GameManager.CurrentScene != loading && GameManager.game != null);
            // a saved game is laid out after GameManager.game is set
            Thread.Sleep(200);
        }

        // the save as it is on disk
        public static SavedGame Saved(int difficulty)
        {
            return PlayerPrefs.LoadSavedGame(difficulty);
        }

        // the game as it stands, saved as the app saves it when it pauses
        public static SavedGame State(int difficulty)
        {
            // OnPause writes the save, so this reads the board as it stands; Saved gives only what
            // was last written.
            GameManager.OnPause();
            return PlayerPrefs.LoadSavedGame(difficulty);
        }
    }
}
