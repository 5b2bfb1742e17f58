using System.IO;
using System.Linq;
using LanriZo;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Symbolics.Tests
{
    public class PersistenceTests
    {
        static object Snapshot(SavedGame saved)
        {
            // Every tile's state, the gray marks and the counts go into one string, so
            // Assert.Equal compares them all.
            var tiles = saved.tiles.Cast<Tile>().Select(t => (t.isEmpty, t.isBonus, t.symbol, t.color));
            return string.Join(",", tiles) + string.Join(",", saved.isFilled.Cast<bool>()) + (saved.score, saved.level, saved.difficulty, saved.garbageLevel,
                saved.currentTile.symbol, saved.currentTile.color, saved.nextTile.symbol, saved.nextTile.color);
        }

        static string[] SettingsTexts()
        {
            Device.ToMenu();
            Device.Tap(240 - 96 * 0.972f, 656);
            return Device.Texts();
        }

        [Fact]
        public void LeavingAGameSavesItAndChoosingItsDifficultyAgainRestoresIt()
        {
            // A plain tile, a diamond and a gray place.
            var saved = Device.Board(Device.Of(2, 1), Device.Of(5, 5), (3, 3, Device.Of(1, 1)), (4, 4, Tile.Bonus(new Scene())), (6, 6, Tile.FilledEmpty(new Scene())));
            saved.isFilled[6, 6] = true;
            saved.score = 40;
            saved.level = 2;
            saved.garbageLevel = 2;
            Device.Play(0, saved);
            // The state right after loading must equal the save.
            object restored = Snapshot(Device.State(0));
            Assert.Equal(Snapshot(saved), restored);

            // One throw changes the state before leaving.
            Device.Tap(Device.Bin);
            object left = Snapshot(Device.State(0));
            Device.Tap(29, 30);
            // Home writes the same state to disk.
            Assert.Equal(left, Snapshot(Device.Saved(0)));

            // Another difficulty starts fresh and leaves the Easy save alone.
            Device.Play(1);
            Assert.Equal(0, Device.State(1).score);
            Device.ToMenu();
            // Choose, not Play, because Play would delete the save.
            Device.Choose(0);
            Assert.Equal(left, Snapshot(Device.State(0)));
        }

        [Fact]
        public void ASaveThatCannotBeReadGivesANewGame()
        {
            Device.Play(2);
            Device.ToMenu();
            // Hard's save is overwritten with text that cannot be read.
            File.WriteAllText(Path.Combine(Device.FilesDir, "hard.dat"), "{ not a saved game");

            Device.Choose(2);

            SavedGame saved = Device.State(2);
            // A new game, with all counts zero.
            Assert.Equal((0, 0, 0), (saved.score, saved.level, saved.garbageLevel));
        }

        [Fact]
        public void RecordsAreKeptPerDifficultyAndShownOnSettings()
        {
            // Easy's record stays above this game's score, and Normal's is below it.
            PlayerPrefs.SetInt("easyScore", 100);
            PlayerPrefs.SetInt("easyLevel", 4);
            PlayerPrefs.SetInt("normalScore", 0);
            PlayerPrefs.SetInt("normalLevel", -1);
            var saved = Device.Board(Device.Of(2, 1), Device.Of(5, 5), (3, 3, Device.Of(1, 1)));
            Device.Play(0, saved);
            Device.Tap(Device.Cell(4, 3));
            Device.Play(1, Device.Board(Device.Of(2, 1), Device.Of(5, 5), (3, 3, Device.Of(1, 1))));
            Device.Tap(Device.Cell(4, 3));

            // Reread from disk, so the records must have been written.
            PlayerPrefs.Init();
            // Normal scores 4 for the placing that gives 2 on Easy, and its level record goes from
            // -1 to 0.
            Assert.Equal((100, 4, 4, 0), (PlayerPrefs.GetInt("easyScore"), PlayerPrefs.GetInt("easyLevel"), PlayerPrefs.GetInt("normalScore"), PlayerPrefs.GetInt("normalLevel")));
            string[] texts = SettingsTexts();
            // Levels show one higher: 4 as #5 and 0 as #1.
            Assert.Equal(new[] { "100", "#5", "4", "#1" }, texts.Take(4));
        }

        [Fact]
        public void SettingsTurnMusicAndSoundEffectsOffAndOnAcrossStarts()
        {
            Device.FreshInstall();
            Assert.True(AudioManager.musicOn && AudioManager.audioOn);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            SettingsTexts();
            // Music is on the left and sound on the right, both at y ≈ 509.
            Device.Tap(240 - 800 / 8.25f * 0.485f, 800 - 800 / 8.25f * 3f);
            Device.Tap(240 + 800 / 8.25f * 0.485f, 800 - 800 / 8.25f * 3f);
            Assert.False(AudioManager.musicOn || AudioManager.audioOn);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            // a disposed effect fails when played
            var effect = new SoundEffect(new byte[4], 22050, AudioChannels.Mono);
            effect.Dispose();
            // No throw here, because with sound off the effect is not played.
            AudioManager.PlayAudio(effect);

            // Acts as a restart, so the settings are read back.
            GameManager.CheckForOldPrefs();
            Assert.False(AudioManager.musicOn || AudioManager.audioOn);
            // Back at y ≈ 655.
            Device.Tap(240, 800 - 800 / 8.25f * 1.5f);
            Assert.Single(Device.Find<MenuImage>());

            AudioManager.SetMusic(true);
            AudioManager.SetAudio(true);
            GameManager.CheckForOldPrefs();
            Assert.True(AudioManager.musicOn && AudioManager.audioOn);
            // With sound on, the disposed effect is played and throws.
            Assert.ThrowsAny<System.Exception>(() => AudioManager.PlayAudio(effect));
        }

        [Fact]
        public void TheOldVersionsPreferencesAreTakenOverOnTheFirstStartOnly()
        {
            string folder = Path.Combine(Device.DataDir, Activity1.Instance.PackageName, "shared_prefs");
            string file = Path.Combine(folder, Activity1.Instance.PackageName + ".xml");
            Directory.CreateDirectory(folder);
            // The old version's prefs, in Android's SharedPreferences form, in the package's
            // folder under DataDir.
            File.WriteAllText(file, "<?xml version='1.0' encoding='utf-8' standalone='yes' ?>\n<map>\n" +
                "    <int name=\"easy\" value=\"120\" />\n    <int name=\"easyLevel\" value=\"3\" />\n    <int name=\"hard\" value=\"900\" />\n" +
                "    <int name=\"fxOn\" value=\"0\" />\n    <int name=\"soundOn\" value=\"1\" />\n</map>\n");
            try
            {
                Device.FreshInstall();
                // easy and hard become the score records; levels not set stay -1, and Normal had
                // no entries.
                Assert.Equal((120, 3, 0, -1, 900, -1), (PlayerPrefs.GetInt("easyScore"), PlayerPrefs.GetInt("easyLevel"),
                    PlayerPrefs.GetInt("normalScore"), PlayerPrefs.GetInt("normalLevel"), PlayerPrefs.GetInt("hardScore"), PlayerPrefs.GetInt("hardLevel")));
                // fxOn 0 turns sound effects off, and soundOn 1 keeps music on.
                Assert.Equal((false, true), (AudioManager.audioOn, AudioManager.musicOn));
                // A player of the old version skips the tutorial.
                Assert.Equal(1, PlayerPrefs.GetInt("tutorialCompleted"));
                // -1 shows as #0, and 3 as #4.
                Assert.Equal(new[] { "120", "#4", "0", "#0", "900", "#0" }, SettingsTexts());

                PlayerPrefs.SetInt("easyScore", 150);
                // A second check keeps the newer record.
                GameManager.CheckForOldPrefs();
                Assert.Equal(150, PlayerPrefs.GetInt("easyScore"));
            }
            finally
            {
                File.Delete(file);
                // The old file turned sound off, and later tests expect it on.
                AudioManager.SetAudio(true);
            }
        }
    }
}
