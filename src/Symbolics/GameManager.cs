/*
 * Central static hub that holds the current Scene, the running SymbolicsGame and a shared Random,
 * and switches between splash, menu, loading screen, tutorial and gameplay. Init must run before
 * Update, Draw or RandomRange, since they use the scene and the rnd it creates. Init creates the
 * first scene, starts an interstitial load, moves or fills in saved settings, and shows the menu.
 * Each Play method goes through LoadingScreen, which replaces the scene. It then either shows the
 * tutorial, reloads a saved game for that difficulty, or starts a new 8×8 board. Update gives a
 * visible dialog priority over the scene and game.
 */
using LanriZo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Android.Content;

namespace Symbolics
{
    public static class GameManager
    {
        /// <summary>
        /// OnSplashShown changes this from white to (232, 232, 232).
        /// </summary>
        public static Color ClearColor = Color.White;
        public static Scene CurrentScene;
        private static Random rnd;

        public static SymbolicsGame game;

        public static void Init()
        {
            CurrentScene = new Scene();

            AdManager.LoadInterstitial();

            CheckForOldPrefs();

            rnd = new Random();

            OnSplashShown();
        }

        public static void CheckForOldPrefs()
        {
            PlayerPrefs.Init();
            // One-time migration: the "checkedOldData" flag set at the end stops it from running
            // again.
            if (!PlayerPrefs.HasIntKey("checkedOldData"))
            {
                // Old values come from the Android SharedPreferences file named after the package,
                // under different keys. Missing values default to score 0, level -1, and sound and
                // music on (1).
                ISharedPreferences sharedPreferences = Activity1.Instance.GetSharedPreferences(Activity1.Instance.PackageName, FileCreationMode.Private);
                PlayerPrefs.SetInt("easyScore", sharedPreferences.GetInt("easy", 0));
                PlayerPrefs.SetInt("easyLevel", sharedPreferences.GetInt("easyLevel", -1));
                PlayerPrefs.SetInt("normalScore", sharedPreferences.GetInt("normal", 0));
                PlayerPrefs.SetInt("normalLevel", sharedPreferences.GetInt("normalLevel", -1));
                PlayerPrefs.SetInt("hardScore", sharedPreferences.GetInt("hard", 0));
                PlayerPrefs.SetInt("hardLevel", sharedPreferences.GetInt("hardLevel", -1));
                PlayerPrefs.SetInt("audio", sharedPreferences.GetInt("fxOn", 1));
                AudioManager.SetAudio(PlayerPrefs.GetInt("audio") == 1);
                PlayerPrefs.SetInt("music", sharedPreferences.GetInt("soundOn", 1));
                AudioManager.SetMusic(PlayerPrefs.GetInt("music") == 1);
                // Any nonzero old score means the game was played before, so the tutorial is
                // marked complete and skipped.
                if (PlayerPrefs.GetInt("easyScore") != 0 || PlayerPrefs.GetInt("normalScore") != 0 || PlayerPrefs.GetInt("hardScore") != 0)
                    PlayerPrefs.SetInt("tutorialCompleted", 1);
                PlayerPrefs.SetInt("checkedOldData", 1);
            }
            else
            {
                // On later launches, any missing key is filled with the same defaults the
                // migration uses.
                if (!PlayerPrefs.HasIntKey("easyScore"))
                    PlayerPrefs.SetInt("easyScore", 0);
                if (!PlayerPrefs.HasIntKey("easyLevel"))
                    PlayerPrefs.SetInt("easyLevel", -1);
                if (!PlayerPrefs.HasIntKey("normalScore"))
                    PlayerPrefs.SetInt("normalScore", 0);
                if (!PlayerPrefs.HasIntKey("normalLevel"))
                    PlayerPrefs.SetInt("normalLevel", -1);
                if (!PlayerPrefs.HasIntKey("hardScore"))
                    PlayerPrefs.SetInt("hardScore", 0);
                if (!PlayerPrefs.HasIntKey("hardLevel"))
                    PlayerPrefs.SetInt("hardLevel", -1);
                // SetAudio(true) stores 1, so the GetInt on the next line finds a value; the same
                // holds for music below.
                if (!PlayerPrefs.HasIntKey("audio"))
                    AudioManager.SetAudio(true);
                AudioManager.SetAudio(PlayerPrefs.GetInt("audio") == 1);
                if (!PlayerPrefs.HasIntKey("music"))
                    AudioManager.SetMusic(true);
                AudioManager.SetMusic(PlayerPrefs.GetInt("music") == 1);
            }
        }

        public static void OnSplashShown()
        {
            ClearColor = new Color(232, 232, 232);

            ShowMainMenu();

            // Switches from the splash theme set on the activity to Theme_Symbolics once the menu
            // is up.
            Activity1.Instance.SetThemeToNull();
        }

        static void LoadSavedGame(SavedGame savedGame)
        {
            CurrentScene = new Scene();

            // Rebuilds the board with the saved columns, rows, level and difficulty before
            // LoadSaved restores the rest of its state.
            game = new SymbolicsGame(savedGame.columns, savedGame.rows, savedGame.level, savedGame.difficulty);

            game.LoadSaved(savedGame);
        }

        public static void ShowMainMenu()
        {
            if (game != null)
                game = null;
            MainMenu.Init();
        }
        public static void ShowPlayMenu()
        {
            PlayMenu.Init();
        }
        public static void OnPause()
        {
            // Any running game is saved whenever the activity pauses.
            if (game != null)
                game.SaveGame();
        }
        public static void OnResume()
        {
        }

        public static void PlayEasy()
        {
            // Difficulty 0 is used both as the save slot and as the constructor argument; Normal
            // uses 1 and Hard uses 2.
            LoadingScreen.Show(delegate { if (!PlayerPrefs.HasIntKey("tutorialCompleted"))
                {
                    // Passing PlayEasy lets the tutorial come back here when it ends; a game
                    // starts then only if "tutorialCompleted" has been set by that time.
                    LoadTutorial(PlayEasy);//load tutorial
                    return;
                }
                else
                {
                    SavedGame savedGame = PlayerPrefs.LoadSavedGame(0);
                    if (savedGame != null)
                    {
                        LoadSavedGame(savedGame);
                    }
                    else
                    {
                        CurrentScene = new Scene();
                        // A new board with 8 columns and 8 rows at level 0, in the same argument
                        // order LoadSavedGame uses.
                        game = new SymbolicsGame(8, 8, 0, 0);
                    }
                } });
        }

        public static void PlayNormal()
        {
            LoadingScreen.Show(delegate
            {
                if (!PlayerPrefs.HasIntKey("tutorialCompleted"))
                {
                    LoadTutorial(PlayNormal);//load tutorial
                    return;
                }
                else
                {
                    SavedGame savedGame = PlayerPrefs.LoadSavedGame(1);
                    if (savedGame != null)
                    {
                        LoadSavedGame(savedGame);
                    }
                    else
                    {
                        CurrentScene = new Scene();
                        game = new SymbolicsGame(8, 8, 0, 1);
                    }
                }
            });
        }

        public static void PlayHard()
        {
            LoadingScreen.Show(delegate
            {
                if (!PlayerPrefs.HasIntKey("tutorialCompleted"))
                {
                    LoadTutorial(PlayHard);//load tutorial
                    return;
                }
                else
                {
                    SavedGame savedGame = PlayerPrefs.LoadSavedGame(2);
                    if (savedGame != null)
                    {
                        LoadSavedGame(savedGame);
                    }
                    else
                    {
                        CurrentScene = new Scene();
                        game = new SymbolicsGame(8, 8, 0, 2);
                    }
                }
            });
        }

        public static void LoadTutorial(Action tutorialEndAction)
        {
            CurrentScene = new Scene();
            game = SymbolicsGame.Tutorial(tutorialEndAction);
        }

        public static int RandomRange(int min, int max)
        {
            // Both ends are included: the value is min plus NextDouble (0 up to, but not
            // including, 1) times (max−min+1), then truncated. For min 2 and max 5, a value of
            // 0.99 gives 2 + 3.96, which becomes 5, and 0 gives 2.
            return (int)(min + rnd.NextDouble() * (max - min + 1));
        }

        public static void Update(GameTime gameTime)
        {
            // While a dialog is showing, the scene update, touch handling and garbage checks are
            // all skipped, so the board stays frozen.
            if (DialogBox.isVisible)
            {
                DialogBox.Update(gameTime);
                return;
            }
            CurrentScene.Update(gameTime);
            if(game != null)
            {
                game.HandleTouch();
                game.CheckGarbageLevel(gameTime);
            }
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            // Dialog objects belong to CurrentScene, so they are drawn here too.
            CurrentScene.Draw(spriteBatch);
        }

        public static void RestartGame()
        {
            // With no game running, a restart does nothing.
            if (game != null)
                game.OnRestartGame();
        }
        public static void QuitToMenu()
        {
            // Drops the game without saving and rebuilds the main menu directly.
            game = null;
            MainMenu.Init();
        }
    }
}
