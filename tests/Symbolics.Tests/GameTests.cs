/*
 * Plays the game's rules through the shared Device game on a 480x800 screen, tapping board cells,
 * the trash and the top bar. Most tests go back to the main menu and plant a save for a difficulty
 * before choosing it, then check the save, the texts on screen or PlayerPrefs. Device.Saved reads
 * the save as it is on disk, while Device.State first calls OnPause so the current game is
 * written. All tests share one game and one set of prefs, and run one at a time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Gms.Ads;
using LanriZo;
using Microsoft.Xna.Framework;
using Xunit;

namespace Symbolics.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Three frames are run before the check so that the glow's colour can update; any GlowTile
        /// sprite with nonzero alpha counts as glowing.
        /// </summary>
        static bool BinGlows()
        {
            for (int i = 0; i < 3; i++)
                Device.Frame();
            return GameManager.CurrentScene.gameObjects.ToArray().Where(o => o.components != null)
                .SelectMany(o => o.components.OfType<SpriteRenderer>()).Any(r => r.sprite == Resources.GlowTile && r.color.A > 0);
        }

        /// <summary>
        /// Each tap on Device.Bin, 1.5 piece sizes above cell (7, 0), throws the coming tile away.
        /// </summary>
        static void ThrowToBin(int times)
        {
            for (int i = 0; i < times; i++)
                Device.Tap(Device.Bin);
        }

        static void WaitForEndGameButtons()
        {
            // The end-game dialog counts as ready once it holds two buttons.
            Device.WaitFor(() => DialogBox.dialog.children.OfType<Button>().Count() == 2);
        }

        [Fact]
        public void PlacingATileScoresByDifficultyAndBringsTheNextTile()
        {
            // The current tile, symbol 2 and colour 1, shares colour 1 with the tile at (3, 3),
            // which sits next to (4, 3).
            Device.Play(2, Device.Board(Device.Of(2, 1), Device.Of(5, 5), (3, 3, Device.Of(1, 1))));

            Device.Tap(Device.Cell(4, 3));

            SavedGame saved = Device.State(2);
            Assert.Equal((2, 1), (saved.tiles[4, 3].symbol, saved.tiles[4, 3].color));
            // 1.2^10 is about 6.19 and floors to 6, so the expected score on difficulty 2 is 2 × 6
            // = 12.
            Assert.Equal(2 * (int)Math.Floor(Math.Pow(1.2, 10)), saved.score);
            Assert.Equal((5, 5), (saved.currentTile.symbol, saved.currentTile.color));
        }

        [Fact]
        public void ATileGoesOnlyOnAnEmptyPlaceThatTouchesMatchingTilesADiamondOnAnyEmptyPlace()
        {
            // A and D match the coming tile X by colour and by symbol; C matches it, B does not
            Device.Play(0, Device.Board(Tile.Bonus(new Scene()), Device.Of(2, 1),
                (7, 2, Device.Of(1, 1)), (7, 4, Device.Of(2, 6)), (4, 6, Device.Of(9, 1)), (6, 6, Device.Of(7, 7))));

            // Cell (7, 2) already holds A, so nothing is placed and the diamond stays the coming
            // tile.
            Device.Tap(Device.Cell(7, 2));
            Assert.True(Device.Saved(0).currentTile.isBonus);

            // The diamond lands on (0, 0), which touches no tile.
            Device.Tap(Device.Cell(0, 0));
            Assert.True(Device.Saved(0).tiles[0, 0].isBonus);

            // Then the coming tile is 2/1: (2, 7) touches nothing, (6, 5) touches only B (7/7),
            // and (5, 6) touches both C and B.
            Device.Tap(Device.Cell(2, 7));
            Device.Tap(Device.Cell(6, 5));
            Device.Tap(Device.Cell(5, 6));
            // None of the three taps placed a tile, so symbol 2 is still the coming tile.
            Assert.Equal(2, Device.State(0).currentTile.symbol);

            // on the upper left part of the place, where the tiles are laid closer than their size
            Device.Tap(Device.Cell(7, 3) - new Vector2(Device.PieceSize * 0.4f));
            // (7, 3) touches A and D, which both match, so the 2/1 tile is placed there.
            Assert.Equal(1, Device.Saved(0).tiles[7, 3].color);
        }

        [Fact]
        public void AFullRowAndColumnTurnGrayScoreAndEmptyTheTrash()
        {
            var saved = Device.Board(Device.Of(3, 3), Device.Of(5, 5));
            // Row 0 gets symbol 3 with alternating colours, and column 0 gets colour 3 with
            // alternating symbols, so the 3/3 tile fits at (0, 0) and fills both lines.
            for (int i = 1; i < 8; i++)
            {
                saved.tiles[i, 0] = Device.Of(3, i % 2);
                saved.tiles[0, i] = Device.Of(i % 2, 3);
            }
            // A nonzero trash level lets the test see the clear reset it to 0.
            saved.garbageLevel = 3;
            Device.Play(0, saved);

            Device.Tap(Device.Cell(0, 0));

            saved = Device.Saved(0);
            for (int i = 0; i < 8; i++)
            {
                // The cells of a cleared line are marked gray and emptied.
                Assert.True(saved.isFilled[i, 0] && saved.tiles[i, 0].isEmpty);
                Assert.True(saved.isFilled[0, i] && saved.tiles[0, i].isEmpty);
            }
            // A cell outside the two lines stays ungray.
            Assert.False(saved.isFilled[1, 1]);
            Assert.Equal(2 + 12 + 12, saved.score);
            Assert.Equal(0, saved.garbageLevel);
        }

        [Fact]
        public void AnAllGrayBoardScoresShowsWellDoneAndLoadsTheNextLevel()
        {
            var saved = Device.Board(Device.Of(3, 3), Device.Of(5, 5));
            // Rows 1 to 7 are already gray, and row 0 lacks only (0, 0), so one tap turns the
            // whole board gray.
            for (int i = 0; i < 8; i++)
                for (int j = 1; j < 8; j++)
                    saved.isFilled[i, j] = true;
            for (int i = 1; i < 8; i++)
                saved.tiles[i, 0] = Device.Of(3, 3);
            // Holds the same object, so the second run below plays from this board again.
            var cleared = saved;
            PlayerPrefs.SetInt("easyLevel", -1);
            Device.Play(0, saved);

            Device.Tap(Device.Cell(0, 0));

            Assert.Contains("WELL DONE", Device.Texts());
            Assert.Equal(2 + 12 + 50, Device.Saved(0).score);
            // Waits until the next level is saved and its fade has finished.
            Device.WaitFor(() => PlayerPrefs.GetInt("easyLevel") == 1 && Device.CurtainLifted());
            Assert.DoesNotContain("WELL DONE", Device.Texts());
            saved = Device.State(0);
            Assert.Equal(1, saved.level);
            // The next level starts on a board with no gray cell at (4, 4).
            Assert.False(saved.isFilled[4, 4]);

            // Home while WELL DONE shows: the menu stays the menu, and the game comes back on the next level's board
            PlayerPrefs.SetInt("easyLevel", -1);
            Device.Play(0, cleared);
            Device.Tap(Device.Cell(0, 0));
            // (29, 30) is the Home button of the top bar.
            Device.Tap(29, 30);
            Device.WaitFor(() => PlayerPrefs.GetInt("easyLevel") == 1);
            // The sleep gives the level change time to finish, so the check below sees the menu
            // after it.
            Thread.Sleep(1000);
            Assert.Empty(Device.Find<Tile>());
            Device.Choose(0);
            saved = Device.State(0);
            Assert.Equal((1, 2 + 12 + 50), (saved.level, saved.score));
            // The new level's board holds exactly one diamond.
            Assert.Single(saved.tiles.Cast<Tile>(), t => t.isBonus);
            Assert.DoesNotContain(true, saved.isFilled.Cast<bool>());
        }

        [Fact]
        public void TheThirdThrowMakesTheBinGlowTheFourthEndsTheGameYesRestartsNoGoesToTheMenu()
        {
            // With a record this high, the game ends with NICE TRY! rather than HIGH SCORE!.
            PlayerPrefs.SetInt("easyScore", 1000000);
            Device.Play(0);

            ThrowToBin(2);
            Assert.False(BinGlows());
            ThrowToBin(1);
            Assert.True(BinGlows());
            Assert.Equal(3, Device.Saved(0).garbageLevel);

            ThrowToBin(1);
            Assert.Equal("NICE TRY!", Device.DialogText());
            // Once the game has ended, its save is deleted.
            Assert.Null(Device.Saved(0));
            WaitForEndGameButtons();
            // The left dialog button, at (201.6, 424), is YES.
            Device.Tap(240 - 480 * 0.08f, 400 + 480 * 0.05f);
            Assert.False(DialogBox.isVisible);
            Assert.NotNull(GameManager.game);
            // After the restart the trash no longer glows.
            Assert.False(BinGlows());

            // Four more throws end the new game too; this time the right button, NO, is tapped.
            ThrowToBin(4);
            WaitForEndGameButtons();
            Device.Tap(240 + 480 * 0.08f, 400 + 480 * 0.05f);
            Assert.Null(GameManager.game);
            Assert.Single(Device.Find<MenuImage>());
        }

        [Fact]
        public void TheGameEndsWithHighScoreOnlyWhenTheScoreBeatTheRecord()
        {
            PlayerPrefs.SetInt("easyScore", 0);
            Device.Play(0, Device.Board(Device.Of(2, 1), Device.Of(5, 5), (3, 3, Device.Of(1, 1))));
            Device.Tap(Device.Cell(4, 3));

            ThrowToBin(4);

            Assert.Equal("HIGH SCORE!", Device.DialogText());
            // One placed tile scores 2 on easy, which beats the record of 0.
            Assert.Equal(2, PlayerPrefs.GetInt("easyScore"));
        }

        [Fact]
        public void TheTopBarSavesGoesHomeRestartsAndTurnsSoundAndMusicOnAndOff()
        {
            Device.Play(0, Device.Board(Device.Of(2, 1), Device.Of(5, 5), (3, 3, Device.Of(1, 1))));
            Device.Tap(Device.Cell(4, 3));

            // (87, 30) is Restart; in this dialog the buttons sit at y 438.4, lower than those of
            // the end-game dialog.
            Device.Tap(87, 30);
            Assert.Equal("RESTART GAME?", Device.DialogText());
            Device.Tap(240 + 480 * 0.08f, 400 + 480 * 0.08f);
            Assert.False(DialogBox.isVisible);
            // NO keeps the game, and its save still holds the score of 2.
            Assert.Equal(2, Device.Saved(0).score);
            Device.Tap(87, 30);
            Device.Tap(240 - 480 * 0.08f, 400 + 480 * 0.08f);
            Assert.False(DialogBox.isVisible);
            Assert.Null(Device.Saved(0));

            bool audio = AudioManager.audioOn, music = AudioManager.musicOn;
            // (145, 30) and (204, 30) toggle sound and music; the second pair of taps below
            // switches them back.
            Device.Tap(145, 30);
            Device.Tap(204, 30);
            Assert.Equal((!audio, !music), (AudioManager.audioOn, AudioManager.musicOn));
            // The audio pref is written as 1 for on and 0 for off.
            Assert.Equal(audio ? 0 : 1, PlayerPrefs.GetInt("audio"));
            Device.Tap(145, 30);
            Device.Tap(204, 30);

            Device.Tap(29, 30);
            Assert.Single(Device.Find<MenuImage>());
            Assert.NotNull(Device.Saved(0));
        }

        [Fact]
        public void TheBannerShowsInAGameOnlyAndInterstitialsComeAtMostEveryTwoMinutes()
        {
            // Counts the AdView banners among the layout's children.
            Func<int> banners = () => Enumerable.Range(0, Activity1.RLayout.ChildCount).Count(i => Activity1.RLayout.GetChildAt(i) is AdView);
            Device.Play(1);
            Assert.Equal(1, banners());
            Device.ToMenu();
            Assert.Equal(0, banners());

            // The private static time of the last interstitial is read and set by reflection.
            FieldInfo lastAdShown = typeof(AdManager).GetField("lastAdShown", BindingFlags.NonPublic | BindingFlags.Static);
            DateTime oneMinuteAgo = DateTime.Now.AddMinutes(-1);
            lastAdShown.SetValue(null, oneMinuteAgo);
            Device.ToMenu();
            // One minute after the last interstitial, going to the menu shows none, so the time is
            // unchanged.
            Assert.Equal(oneMinuteAgo, lastAdShown.GetValue(null));
            lastAdShown.SetValue(null, DateTime.Now.AddMinutes(-2.5));
            Device.ToMenu();
            // Two and a half minutes after, the menu shows one, and the time moves on.
            Assert.True((DateTime)lastAdShown.GetValue(null) > oneMinuteAgo);
        }

        [Fact]
        public void TheLastLevelsDrawOnlySymbolsThatHaveATile()
        {
            // on Hard from the 16th level the game draws from 22 symbols: two tiles a board, and a draw of 22 could not be made
            for (int i = 0; i < 60; i++)
            {
                // Each board is built with a fresh scene as the current one, and 60 random draws
                // are run; the test passes when none of them throws.
                GameManager.CurrentScene = new Scene();
                new SymbolicsGame(8, 8, 16, 2);
            }
        }
    }
}
