/*
 * Works the main menu, the difficulty menu, the tutorial and the quit dialog by tapping fixed
 * points on the shared 480x800 game. Each test first resets what it needs with ToMenu,
 * FreshInstall or PlayerPrefs, and uses WaitFor, which polls every 50 ms for up to 10 seconds, for
 * changes that complete some time after a tap.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using LanriZo;
using Xunit;

namespace Symbolics.Tests
{
    public class MenuTests
    {
        [Fact]
        public void PlayMenuListsTheDifficultiesGoesBackAndLoadsTheChosenGame()
        {
            Device.ToMenu();
            PlayerPrefs.SetInt("tutorialCompleted", 1);
            PlayerPrefs.DeleteSavedGame(1);

            // y 536 is 800 − 96 × 2.75, the Play button Device.Choose also taps.
            Device.Tap(240, 536);
            Assert.Equal(new[] { "EASY", "NORMAL", "HARD" }, Device.Texts());
            // This tap leads back to the main menu, as the assert shows.
            Device.Tap(240, 648);
            Assert.Single(Device.Find<MenuImage>());

            Device.Tap(240, 536);
            // y 312 is the second of the rows 144, 312 and 480, so this chooses difficulty 1.
            Device.Tap(240, 312);
            Scene loading = GameManager.CurrentScene;
            // The loading scene holds a single object until the game replaces it.
            Assert.Single(loading.gameObjects);
            Device.WaitFor(() => GameManager.CurrentScene != loading && GameManager.game != null);

            Assert.Equal(1, Device.State(1).difficulty);

            // a text made with its colour and font is measured at the font's size until it is scaled
            var textObject = new GameObject(new Scene());
            var text = new TextRenderer("EASY", Microsoft.Xna.Framework.Color.White, Fonts.MainFont);
            textObject.AddComponent(text);
            // An unscaled text measures exactly as the font measures its string.
            Assert.Equal(Fonts.MainFont.MeasureString("EASY").X, text.GetWidth());
        }

        [Fact]
        public void FirstGameEverRunsTheTutorialFirstThenTheChosenGame()
        {
            // With prefs.dat deleted, tutorialCompleted is unset, so choosing a game starts the
            // tutorial first.
            Device.FreshInstall();
            PlayerPrefs.DeleteSavedGame(0);

            Device.Tap(240, 536);
            Device.Tap(240, 144);
            Device.WaitFor(() => Device.Texts().Contains("SAME COLOR"));

            SymbolicsGame tutorial = GameManager.game;
            // The tap at (432, 56) is the tutorial's x.
            Device.Tap(480 * 0.9f, 800 * 0.07f);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorialCompleted"));
            // The tutorial's game object is then replaced by the chosen game.
            Device.WaitFor(() => GameManager.game != tutorial && GameManager.game != null);
            Assert.Equal(0, Device.State(0).difficulty);
        }

        [Fact]
        public void HowToPlayRunsTheSixStepsInOrderThenReturnsToTheMenu()
        {
            Device.FreshInstall();
            // (240, 656) is How to Play, on the row that also holds Quit.
            Device.Tap(240, 656);

            var steps = new[]
            {
                ("SAME COLOR", Device.TutorialCell(0, 1)),
                ("SAME SYMBOL", Device.TutorialCell(0, 0)),
                ("full column", Device.TutorialCell(0, 3)),
                ("move on to next level", Device.TutorialCell(3, 3)),
                ("coming tile to trash", Device.TutorialCell(3, 0) - new Microsoft.Xna.Framework.Vector2(0, Device.PieceSize * 2 * 0.96f)),
                ("diamond tile", Device.TutorialCell(1, 0)),
            };
            // Each step's tap is sent only after its text shows and the white curtain is fully
            // clear, as taps are taken again only then.
            foreach (var (text, tap) in steps)
            {
                Device.WaitFor(() => Device.Texts().Contains(text) && Device.CurtainLifted());
                Device.Tap(tap);
            }

            Device.WaitFor(() => Device.Find<MenuImage>().Length == 1);
            Assert.Null(GameManager.game);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorialCompleted"));

            // the x while a step fades out: the next step does not follow on the menu
            Device.Tap(240, 656);
            Device.WaitFor(() => Device.Texts().Contains("SAME COLOR") && Device.CurtainLifted());
            Device.Tap(steps[0].Item2);
            Device.Tap(480 * 0.9f, 800 * 0.07f);
            // Three seconds let any pending step follow, so the assert below would catch one.
            System.Threading.Thread.Sleep(3000);
            Assert.Single(Device.Find<MenuImage>());
        }

        [Fact]
        public void QuitGameNoClosesTheDialogAndYesEndsTheApp()
        {
            Device.ToMenu();
            // x is 240 + 96 × 0.972, about 333.3: the Quit button.
            Device.Tap(240 + 96 * 0.972f, 656);
            Assert.Equal("QUIT GAME?", Device.DialogText());
            // The right button, at (278.4, 438.4), is NO.
            Device.Tap(240 + 480 * 0.08f, 400 + 480 * 0.08f);
            Assert.False(DialogBox.isVisible);
            Assert.Single(Device.Find<MenuImage>());

            // The test assembly runs again as a separate process with "quit" and its own data
            // folder. Its Main returns 3 if both taps return, so an exit code of 0 shows that YES
            // ended the process first.
            var quit = Process.Start(new ProcessStartInfo("dotnet", $"exec \"{typeof(Device).Assembly.Location}\" quit")
            {
                Environment = { ["ANDROID_DATA_DIR"] = Path.Combine(Device.DataDir, "quit") }
            });
            Assert.True(quit.WaitForExit(60000));
            Assert.Equal(0, quit.ExitCode);
        }
    }
}
