/*
 * Runs one session of a tile-placing puzzle on a grid, either a scored game or a scripted six-step
 * tutorial, and draws everything as GameObjects in GameManager.CurrentScene. A touch goes through
 * HandleTouch to the bin (SendToGarbage) or to a grid cell (ClickedTile). ClickedTile checks
 * isPlaceable, places the current tile, promotes the preview with CreateNextTile, clears any full
 * row or column, then checks whether every cell has been cleared to start the next level. Board
 * state lives in boardTiles and isFilled; SaveGame writes it after most changes and LoadSaved
 * rebuilds it. isLocked blocks input while the async fade sequences run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using LanriZo;

using Task = System.Threading.Tasks.Task;

namespace Symbolics
{
	public class SymbolicsGame
	{
		/// <summary>
		/// Grid size; every loop over boardTiles and isFilled uses these as its bounds.
		/// </summary>
		private int columns;
		private int rows;

		/// <summary>
		/// Difficulty 0, 1 and 2 each pick the score exponent, the table offsets below and which
		/// best-score keys get written; any other value leaves the offsets at zero and writes no
		/// records.
		/// </summary>
		private int difficulty;

		/// <summary>
		/// Last valid index of both difficulty tables, which have 25 entries each; level plus
		/// offset is clamped to 0..24 before indexing.
		/// </summary>
		const int maxLevel = 24;

		/// <summary>
		/// Added to the level before indexing the tables, so harder difficulties start further
		/// along them; set from difficulty in the constructor.
		/// </summary>
		private int difficultyModColor;
		private int difficultyModSymbol;

		/// <summary>
		/// Number of colors new random tiles may use at each table index; read in CreateNextTile.
		/// </summary>
		private int[] difficultyLevelsColor = new int[]
		{
			4, 5, 5, 5, 6, 
			6, 6, 6, 7, 7, 
			7, 7, 8, 8, 8, 
			8, 9, 9, 9, 9, 
			10, 10, 10, 11, 11
		};

		/// <summary>
		/// Number of symbols new random tiles may use at each table index, before the cap from
		/// Resources.TileSymbols.
		/// </summary>
		private int[] difficultyLevelsSymbol = new int[]
		{
			5, 5, 6, 7, 7, 
			8, 9, 10, 11, 12, 
			13, 13, 14, 15, 16, 
			16, 17, 18, 19, 19, 
			20, 21, 21, 22, 22
		};

		/// <summary>
		/// Sprite of the bin: its bounds are the touch target in HandleTouch, and its sprite shows
		/// garbageLevel.
		/// </summary>
		private SpriteRenderer garbage;

		private Vector2 currentPiecePos;
		private Vector2 nextPiecePos;
		private Vector2 garbagePos;

		private const float currentPieceScale = 1f;
		private const float nextPieceScale = 0.5f;

		/// <summary>
		/// Screen position of the centre of cell (0,0); cell (c,r) sits at boardX + c·stride,
		/// boardY + r·stride, where stride is pieceSize·pieceOffset.
		/// </summary>
		private float boardX;
		private float boardY;

		/// <summary>
		/// Side length of one tile in pixels, also pushed into the static Tile.scale.
		/// </summary>
		private float pieceSize;

		private Tile currentTile;
		private Tile nextTile;

		/// <summary>
		/// Tiles currently shown on the grid; PlaceTile destroys any tile it replaces, so each cell
		/// holds one live tile after every placement.
		/// </summary>
		private Tile[,] boardTiles;

		/// <summary>
		/// Count of tiles sent to the bin. Every PlaceTile call lowers it by one, a cleared line
		/// resets it to zero, and a value above 3 ends a scored game.
		/// </summary>
		private int garbageLevel;

		private int score;
		private int level;

		private TextRenderer scoreText;
		private TextRenderer levelText;

		/// <summary>
		/// Marks cells that have been part of a cleared row or column in this level; the level is
		/// complete when all are true. CreateBoard resets every cell to false.
		/// </summary>
		private bool[,] isFilled;

		/// <summary>
		/// Centre-to-centre spacing as a fraction of pieceSize; at 0.96, neighbouring tiles drawn
		/// at full size overlap by 4%.
		/// </summary>
		private const float pieceOffset = 0.96f;

		/// <summary>
		/// Left margin as a fraction of screen width; together with the 90% width the board spans,
		/// it centres the scored board horizontally.
		/// </summary>
		private const float edgeOffset = 0.05f;
		private bool isTutorial;
		private int tutorialLevel;
		private Button audioButton;
		private Button musicButton;
		/// <summary>
		/// Cells the player may tap in the current tutorial step; in tutorial mode isPlaceable
		/// accepts these and nothing else.
		/// </summary>
		private Point[] tutorialClickableTiles;
		/// <summary>
		/// While true, HandleTouch ignores all input; set during the fades in LoadNextLevel and
		/// ProceedToNextTutorial.
		/// </summary>
		private bool isLocked;

		/// <summary>
		/// Set once the score beats the stored best for this difficulty, then passed to the
		/// end-game dialog.
		/// </summary>
		private bool isHighScore;
		/// <summary>
		/// Once true, SaveGame writes nothing, so the save deleted at game over is not written
		/// again.
		/// </summary>
		private bool isGameEnded;
		private List<GameObject> tutorialDialogObjects;
		private SpriteRenderer curtainRenderer;
		private Action tutorialEndAction;
		private GameObject wellDoneObject;
		/// <summary>
		/// Pulses between 0 and 300 to drive the alpha of the bin's warning glow while garbageLevel
		/// is 3; garbageUp holds the direction.
		/// </summary>
		private float garbageWarningLevel;
		private bool garbageUp;
		private SpriteRenderer garbageFrontRenderer;
		private GameObject garbageObject;
		private SpriteRenderer garbageBackRenderer;

		/// <summary>
		/// Only Tutorial calls this on its own, and Tutorial fills in the layout fields itself.
		/// </summary>
		private SymbolicsGame()
		{
		}

		/// <summary>
		/// Lays out a scored game. PlaceGarbage must come after boardX and boardY are assigned
		/// because it reads them. CreateMenu must run before UpdateScore and UpdateLevel, since
		/// both return early while their text renderers are null.
		/// </summary>
		public SymbolicsGame(int columns, int rows, int level, int difficulty) : this()
		{
			// Sizes tiles so that `columns` tiles spaced by pieceOffset span 90% of the width. For
			// 8 columns the span is 1 + 7·0.96 = 7.72 tiles, so pieceSize = 0.9·width / 7.72,
			// about 0.117 of the width.
			pieceSize = Screen.Width * 0.9f / (1f + (columns - 1) * pieceOffset);
			Tile.scale = pieceSize;

			// The centre of column 0 sits half a tile in from the 5% margin.
			boardX = Screen.Width * edgeOffset + pieceSize * 0.5f;
			boardY = Screen.Width * 0.4f;

			// The current tile sits above column 0 and the preview above column 1, one and a half
			// tiles above the centre of row 0.
			currentPiecePos = new Vector2(boardX, boardY - pieceSize * 1.5f);
			nextPiecePos = new Vector2(boardX + pieceSize, boardY - pieceSize * 1.5f);

			boardTiles = new Tile[columns, rows];
			isFilled = new bool[columns, rows];

			this.columns = columns;
			this.rows = rows;

			this.difficulty = difficulty;

			PlaceGarbage();

			// Offsets into the tables. At level 0, difficulty 1 reads index 1 of the color table
			// (5 colors) and index 4 of the symbol table (7 symbols).
			switch (difficulty)
			{
				case 0:
					difficultyModColor = 0;
					difficultyModSymbol = 0;
					break;
				case 1:
					difficultyModColor = 1;
					difficultyModSymbol = 4;
					break;
				case 2:
					difficultyModColor = 2;
					difficultyModSymbol = 8;
					break;
			}

			this.level = level;

			CreateMenu();

			CreateBoard();

			// UpdateScore also compares the score with the stored best for this difficulty.
			score = 0;
			UpdateScore();
			level = 0;
			UpdateLevel();

			AdManager.LoadBanner();
		}

		/// <summary>
		/// Builds the top bar: home, restart, audio and music buttons spaced 0.97 button widths
		/// apart, plus the score and level texts.
		/// </summary>
		private void CreateMenu()
		{
			var topBarObject = new GameObject(GameManager.CurrentScene);
			topBarObject.AddComponent(new SpriteRenderer(Resources.GameMenuBar, 1f));
			topBarObject.transform.MoveTo(new Vector2(Screen.Width * 0.5f, Screen.Width * 0.5f / 8f));
			topBarObject.transform.SetScale(Screen.Width + 8f);

			// Buttons are square, one eighth of the screen width.
			var buttonSize = Screen.Width * 0.125f;

			// home button
			var homeButton = new Button(GameManager.CurrentScene, Resources.HomeButton, ReturnToMenu);
			homeButton.transform.MoveTo(new Vector2(buttonSize * 0.5f - 1f, buttonSize * 0.5f));
			homeButton.transform.SetScale(buttonSize);

			// restart button
			var restartButton = new Button(GameManager.CurrentScene, Resources.RestartButton, RestartGame);
			restartButton.transform.MoveTo(new Vector2(buttonSize * 1.47f - 1f, buttonSize * 0.5f));
			restartButton.transform.SetScale(buttonSize);

			// sound button
			var audioButtonSprite = AudioManager.audioOn ? Resources.GameAudioButton : Resources.GameAudioButtonOff;
			var musicButtonSprite = AudioManager.musicOn ? Resources.GameMusicButton : Resources.GameMusicButtonOff;

			audioButton = new Button(GameManager.CurrentScene, audioButtonSprite, ToggleAudio);
			audioButton.transform.MoveTo(new Vector2(buttonSize * 2.44f - 1f, buttonSize * 0.5f));
			audioButton.transform.SetScale(buttonSize);

			// music button
			musicButton = new Button(GameManager.CurrentScene, musicButtonSprite, ToggleMusic);
			musicButton.transform.MoveTo(new Vector2(buttonSize * 3.41f - 1f, buttonSize * 0.5f));
			musicButton.transform.SetScale(buttonSize);

			// game score text & level
			var scoreObject = new GameObject(GameManager.CurrentScene);
			var levelObject = new GameObject(GameManager.CurrentScene);

			var color = new Color(232, 232, 232);

			scoreText = new TextRenderer("0", color, Fonts.MainFont);
			levelText = new TextRenderer("1", color, Fonts.MainFont);

			// Text is scaled so that the height of a four-digit number is 60% of a button's
			// height.
			var textHeight = Fonts.MainFont.MeasureString("9999").Y;

			var scale = buttonSize * 0.6f / textHeight;

			scoreText.SetScale(scale);
			levelText.SetScale(scale);

			scoreText.SetCenterAlignment();
			levelText.SetCenterAlignment();

			scoreObject.AddComponent(scoreText);
			levelObject.AddComponent(levelText);

			scoreObject.transform.MoveTo(new Vector2(Screen.Width * 0.675f, buttonSize * 0.55f));
			// The level text shares its x with the bin, 7 strides right of the centre of column 0.
			levelObject.transform.MoveTo(new Vector2(boardX + pieceSize * 7f * pieceOffset, buttonSize * 0.55f));
		}

		/// <summary>
		/// Saves before leaving so the game can be resumed later.
		/// </summary>
		private void ReturnToMenu()
		{
			SaveGame();

			GameManager.ShowMainMenu();
		}

		/// <summary>
		/// Only asks for confirmation. OnRestartGame does the reset when YES is picked;
		/// DialogBox.Remove closes the dialog on NO.
		/// </summary>
		public void RestartGame()
		{
			// show are you sure dialog
			DialogBox.ShowMessage("RESTART GAME?", "YES", "NO", OnRestartGame, DialogBox.Remove);
		}

		/// <summary>
		/// Called each frame. Outside the tutorial, and only while garbageLevel is exactly 3, it
		/// moves garbageWarningLevel by the elapsed milliseconds between 0 and 300, reversing at
		/// each end. The glow alpha therefore goes from 0 to 1 and back over about 600 ms.
		/// </summary>
		public void CheckGarbageLevel(GameTime gameTime)
		{
			if(isTutorial)
				return;

			if(garbageLevel != 3)
				return;

			int modifier = garbageUp ? 1 : -1;
			// ElapsedGameTime.Milliseconds is the whole-millisecond part of the frame time, for
			// example 16 for a 16.7 ms frame.
			garbageWarningLevel += gameTime.ElapsedGameTime.Milliseconds * modifier;

			if (garbageWarningLevel > 300)
			{
				garbageWarningLevel = 300;
				garbageUp = !garbageUp;
			}
			else if (garbageWarningLevel < 0)
			{
				garbageWarningLevel = 0;
				garbageUp = !garbageUp;
			}

			// The glow renderer is created on the first warning frame and reused after that;
			// UpdateGarbageLevel hides it by setting alpha 0 when the count leaves 3.
			if (garbageFrontRenderer == null)
			{
				garbageFrontRenderer = new SpriteRenderer(Resources.GlowTile, 0.35f);
				garbageObject.AddComponent(garbageFrontRenderer);
			}

			garbageFrontRenderer.SetAlpha(garbageWarningLevel / 300f);
		}

		/// <summary>
		/// Resets score, level and flags, then rebuilds the board. garbageLevel is not reset
		/// directly: each PlaceTile call in CreateBoard lowers it by one, so it reaches zero on any
		/// board with at least as many cells as the count.
		/// </summary>
		public void OnRestartGame()
		{
			// close dialog
			DialogBox.Remove();

			// restart game
			level = 0;
			UpdateLevel();
			score = 0;
			UpdateScore();

			isGameEnded = false;
			isLocked = false;
			isHighScore = false;

			// The current and preview tiles are destroyed and nulled, so CreateBoard's two
			// CreateNextTile calls start with no preview.
			currentTile.Destroy();
			currentTile = null;

			nextTile.Destroy();
			nextTile = null;

			CreateBoard();

			// Drops the stored save for this difficulty; the next SaveGame writes a fresh one.
			PlayerPrefs.DeleteSavedGame(difficulty);

			AdManager.ShowInterstitial();
		}

		/// <summary>
		/// Flips the setting, then reads it back to choose the sprite.
		/// </summary>
		private void ToggleAudio()
		{
			AudioManager.SetAudio(!AudioManager.audioOn);

			var newSprite = AudioManager.audioOn ? Resources.GameAudioButton : Resources.GameAudioButtonOff;
			audioButton.SetSprite(newSprite);
		}

		private void ToggleMusic()
		{
			AudioManager.SetMusic(!AudioManager.musicOn);

			var newSprite = AudioManager.musicOn ? Resources.GameMusicButton : Resources.GameMusicButtonOff;
			musicButton.SetSprite(newSprite);
		}

		/// <summary>
		/// Fills every cell with an empty tile except one bonus tile near the centre, clears
		/// isFilled, then calls CreateNextTile twice. With no preview yet, the first call only
		/// creates a preview; the second promotes it to current and creates a new preview.
		/// </summary>
		private void CreateBoard()
		{
			// The bonus cell is drawn from the middle indices: for 8 columns the range passed is 3
			// to 4, and for 7 columns it is also 3 to 4.
			int bonusColumn = columns % 2 == 0 ? GameManager.RandomRange(columns / 2 - 1, columns / 2) : GameManager.RandomRange(columns / 2, columns / 2 + 1);
			int bonusRow = rows % 2 == 0 ? GameManager.RandomRange(rows / 2 - 1, rows / 2) : GameManager.RandomRange(rows / 2, rows / 2 + 1);

			for(int i = 0; i < columns; i++)
			{
				for(int j = 0; j < rows; j++)
				{
					if (i == bonusColumn && j == bonusRow)
					{
						PlaceTile(Tile.Bonus(GameManager.CurrentScene), i, j, true);
						isFilled[i, j] = false;
					}
					else
					{
						PlaceTile(Tile.Empty(GameManager.CurrentScene), i, j, true);
						isFilled[i, j] = false;
					}
				}
			}

			CreateNextTile();
			CreateNextTile();
		}

		/// <summary>
		/// Creates the bin above the board at column 7's x, level with the current tile.
		/// </summary>
		private void PlaceGarbage()
		{
			garbagePos = new Vector2(boardX + pieceSize * 7f * pieceOffset, boardY - pieceSize * 1.5f);
			garbageObject = new GameObject(GameManager.CurrentScene);

			garbage = new SpriteRenderer(Resources.Garbage[0], 0.3f);

			garbageObject.AddComponent(garbage);
			garbageObject.transform.MoveTo(garbagePos);
			garbageObject.transform.SetScale(pieceSize);
		}

		/// <summary>
		/// Puts the tile into cell (column,row) and destroys any tile already there. isStart marks
		/// setup placements: they score nothing, play no sound and skip SaveGame. Like every call,
		/// though, they still lower garbageLevel by one.
		/// </summary>
		private void PlaceTile(Tile tile, int column, int row, bool isStart)
		{
			// Only a non-empty tile placed during play earns points.
			if (!tile.isEmpty && !isStart)
			{
				// Base points are floor(1.2^(level + d² + 3d)). A cell already cleared earns the
				// base and a fresh cell earns double. At difficulty 1, level 0: 1.2^4 ≈ 2.07,
				// which floors to 2, so a placement is worth 2 or 4; at difficulty 0, level 0 it
				// is worth 1 or 2.
				score += isFilled[column, row]
					? (int) Math.Floor(Math.Pow(1.2f, level + Math.Pow(difficulty, 2) + 3 * difficulty))
					: (int) Math.Floor(Math.Pow(1.2f, level + Math.Pow(difficulty, 2) + 3 * difficulty)) * 2;

				UpdateScore();

				AudioManager.PlayAudio(Sounds.placeTile);
			}

			// Uses the same stride formula that GetCoordinatesForPoint inverts.
			tile.transform.MoveTo(new Vector2(boardX + pieceSize * column * pieceOffset, boardY + pieceSize * row * pieceOffset));
			tile.transform.SetScale(pieceSize);

			if (boardTiles[column, row] != null)
			{
				boardTiles[column, row].Destroy();
				boardTiles[column, row] = null;
			}

			boardTiles[column, row] = tile;

			// reduce garbage level
			if (garbageLevel > 0)
			{
				garbageLevel--;
				UpdateGarbageLevel();
			}

			if(!isStart)
				SaveGame();
		}

		/// <summary>
		/// Shows the bin count with sprites 0 to 3; counts above 3 reuse sprite 3, so
		/// Resources.Garbage needs at least four entries. Returns early when no bin exists yet, as
		/// in the early tutorial steps.
		/// </summary>
		private void UpdateGarbageLevel()
		{
			if (garbage == null)
			{
				return;
			}

			int levelToShow = MathHelper.Clamp(garbageLevel, 0, 3);
			garbage.SetSprite(Resources.Garbage[levelToShow]);

			if (garbageLevel != 3 && garbageFrontRenderer != null)
			{
				garbageFrontRenderer.SetAlpha(0f);
			}
		}

		/// <summary>
		/// Refreshes the score text and records a new best under the key for this difficulty,
		/// setting isHighScore. The tutorial never creates the score text, so this returns at once
		/// there and tutorial scores never reach the stored bests.
		/// </summary>
		private void UpdateScore()
		{
			if (scoreText == null)
			{
				return;
			}

			scoreText.SetText(score.ToString());

			switch (difficulty)
			{
				case 0:
					if (PlayerPrefs.GetInt("easyScore") < score)
					{
						PlayerPrefs.SetInt("easyScore", score);
						isHighScore = true;
					}
					break;
				case 1:
					if (PlayerPrefs.GetInt("normalScore") < score)
					{
						PlayerPrefs.SetInt("normalScore", score);
						isHighScore = true;
					}
					break;
				case 2:
					if (PlayerPrefs.GetInt("hardScore") < score)
					{
						PlayerPrefs.SetInt("hardScore", score);
						isHighScore = true;
					}
					break;
			}
		}

		/// <summary>
		/// Shows the 0-based level as level+1 and keeps the highest level reached for each
		/// difficulty.
		/// </summary>
		private void UpdateLevel()
		{
			if (levelText == null)
			{
				return;
			}

			levelText.SetText((level + 1).ToString());

			switch (difficulty)
			{
				case 0:
					if (PlayerPrefs.GetInt("easyLevel") < level)
					{
						PlayerPrefs.SetInt("easyLevel", level);
					}
					break;
				case 1:
					if (PlayerPrefs.GetInt("normalLevel") < level)
					{
						PlayerPrefs.SetInt("normalLevel", level);
					}
					break;
				case 2:
					if (PlayerPrefs.GetInt("hardLevel") < level)
					{
						PlayerPrefs.SetInt("hardLevel", level);
					}
					break;
			}
		}

		/// <summary>
		/// Rebuilds the current tile from a saved tile, copying only bonus status, symbol and color
		/// into a fresh Tile in the current scene.
		/// </summary>
		private void CreateCurrentTile(Tile tile)
		{
			if (currentTile != null)
			{
				currentTile.Destroy();
			}
			
			if (tile.isBonus)
			{
				currentTile = Tile.Bonus(GameManager.CurrentScene);
			}
			else
			{
				currentTile = new Tile(GameManager.CurrentScene, tile.symbol, tile.color);
			}
			
			currentTile.transform.MoveTo(currentPiecePos);
			currentTile.transform.SetScale(currentPieceScale * pieceSize);
		}

		/// <summary>
		/// Works like CreateCurrentTile but fills the half-size preview slot.
		/// </summary>
		private void CreateNextTile(Tile tile)
		{
			if (nextTile != null)
			{
				nextTile.Destroy();
			}
			
			if (tile.isBonus)
			{
				nextTile = Tile.Bonus(GameManager.CurrentScene);
			}
			else
			{
				nextTile = new Tile(GameManager.CurrentScene, tile.symbol, tile.color);
			}
			
			nextTile.transform.MoveTo(nextPiecePos);
			nextTile.transform.SetScale(nextPieceScale * pieceSize);
		}

		/// <summary>
		/// Promotes the preview to current, when one exists, and rolls a new preview. The caller
		/// must already have destroyed or handed off the old currentTile, because it is overwritten
		/// here.
		/// </summary>
		private void CreateNextTile()
		{
			if (nextTile != null)
			{
				currentTile = nextTile;
				currentTile.transform.MoveTo(currentPiecePos);
				currentTile.transform.SetScale(currentPieceScale * pieceSize);
			}

			// Pool sizes come from the tables at level plus the difficulty offset, clamped to
			// index 24. Difficulty 2 at level 20 reads index 22 of the color table (10 colors) and
			// index 24, clamped from 28, of the symbol table (22 symbols).
			int colors = difficultyLevelsColor[MathHelper.Clamp(level + difficultyModColor, 0, maxLevel)];
			int symbols = difficultyLevelsSymbol[MathHelper.Clamp(level + difficultyModSymbol, 0, maxLevel)];
			// A bonus preview comes only when the draw equals specialChance, the top of the range.
			// With 4 colors and 5 symbols, specialChance is 21, so the odds fall as the pools
			// grow.
			int specialChance = colors * symbols + 1;

			if (GameManager.RandomRange(0, specialChance) == specialChance)
			{
				nextTile = Tile.Bonus(GameManager.CurrentScene);
			}
			else
			{
				int color = GameManager.RandomRange(0, colors);
				// The symbol index is capped at one less than the number of symbol sprites.
				int symbol = GameManager.RandomRange(0, Math.Min(symbols, Resources.TileSymbols.Length - 1));

				nextTile = new Tile(GameManager.CurrentScene, symbol, color);
			}

			nextTile.transform.MoveTo(nextPiecePos);
			nextTile.transform.SetScale(nextPieceScale * pieceSize);
		}

		/// <summary>
		/// Inverts the tile layout: adding half a tile moves the origin from column 0's centre to
		/// its left edge, and dividing by the stride gives the cell. With pieceSize 100,
		/// pieceOffset 0.96 and boardX 50, x = 150 gives floor(150/96) = 1. Points left of or above
		/// the board floor to negative values, which HandleTouch rejects.
		/// </summary>
		private Point GetCoordinatesForPoint(Vector2 point)
		{
			int column = (int) Math.Floor((point.X - boardX + pieceSize / 2f) / (pieceSize * pieceOffset));
			int row = (int) Math.Floor((point.Y - boardY + pieceSize / 2f) / (pieceSize * pieceOffset));

			return new Point(column, row);
		}

		/// <summary>
		/// Acts only on the first touch, and only in the frame it is pressed. The bin is tested
		/// before the grid; in the tutorial the bin responds only at step 4.
		/// </summary>
		public void HandleTouch()
		{
			if(isLocked)
				return;

			if(Touch.Count == 0)
				return;

			if (Touch.GetTouch(0).State != TouchLocationState.Pressed)
				return;

			if (garbage != null)
			{
				if (garbage.Bounds.Contains(Touch.GetTouch(0).Position))
				{
					if(isTutorial && tutorialLevel != 4)
						return;

					SendToGarbage();
					return;
				}
			}

			var point = GetCoordinatesForPoint(Touch.GetTouch(0).Position);

			if (point.X >= 0 && point.X < columns && point.Y >= 0 && point.Y < rows)
			{
				ClickedTile(point.X, point.Y);
			}
		}

		/// <summary>
		/// Order matters here. The tile is placed, then currentTile is nulled so CreateNextTile
		/// leaves alone the tile the board now owns. Line clears are checked before level
		/// completion because clearing is what sets isFilled.
		/// </summary>
		private void ClickedTile(int column, int row)
		{
			if (!isPlaceable(currentTile, column, row))
			{
				return;
			}

			PlaceTile(currentTile, column, row, false);

			currentTile = null;
			CreateNextTile();

			CheckIfRowOrColumnComplete(column, row);
			CheckLevelComplete();

			if (isTutorial)
			{
				ProceedToNextTutorial();
			}
		}

		/// <summary>
		/// Runs a tutorial step change in the background with input locked. It removes the step's
		/// dialog and glow cells, shows WELL DONE and waits one second. It then fades the curtain
		/// in over about one second (steps of 0.01 every 10 ms) and loads the next step, which
		/// builds a new scene with its own opaque curtain. Finally it fades that curtain out.
		/// </summary>
		private async void ProceedToNextTutorial()
		{
			AudioManager.PlayAudio(Sounds.passLevel);

			isLocked = true;

			for (int i = tutorialDialogObjects.Count - 1; i >= 0; i--)
			{
				tutorialDialogObjects[i].Destroy();
			}

			for (int i = 0; i < columns; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					// Glow tiles marked the clickable cells; they are swapped for empty tiles as
					// setup placements, so nothing scores or saves.
					if (boardTiles[i, j].isGlow)
					{
						PlaceTile(Tile.Empty(GameManager.CurrentScene), i, j, true);
					}
				}
			}

			// After the bin step, the highlight on the bin is removed from its object.
			if (tutorialLevel == 4)
			{
				if (garbageBackRenderer != null)
				{
					garbageBackRenderer.parentObject.RemoveComponent(garbageBackRenderer);
				}
			}

			PlaceWellDone();
			
	        await Task.Delay(1000);

			await Task.Run(async () =>
			{
				float counter = 0;

				curtainRenderer.SetAlpha(0f);

				while (counter < 1f)
				{
					curtainRenderer.SetAlpha(counter / 1f);

					await Task.Delay(10);
					counter += 0.01f;
				}

				curtainRenderer.SetAlpha(1f);
			});

			// Stops if another game became current during the fade, so a finished session does not
			// build a new step.
			if (GameManager.game != this)
				return;

			// tutorialLevel names the step just finished; after step 5 control passes to
			// EndTutorial with no fade-out.
			switch (tutorialLevel)
			{
				case 0:
					LoadSecondTutorial();
					break;
				case 1:
					LoadThirdTutorial();
					break;
				case 2:
					LoadFourthTutorial();
					break;
				case 3:
					LoadFifthTutorial();
					break;
				case 4:
					LoadSixthTutorial();
					break;
				case 5:
					EndTutorial();
					return;
			}

			await Task.Run(async () =>
			{
				curtainRenderer.SetAlpha(1f);

				for (float counter = 0; counter < 1f; counter += 0.01f)
				{
					curtainRenderer.SetAlpha(1f - counter / 1f);

					await Task.Delay(10);
				}

				curtainRenderer.SetAlpha(0f);
			});

			// Returns at once here, because isTutorial is set.
			SaveGame();

			isLocked = false;
		}

		/// <summary>
		/// Discards the current tile, promotes the preview and raises the bin count. In the
		/// tutorial this completes step 4 and returns before the game-over check and the save.
		/// Otherwise a count above 3 ends the game: three discards, one placement and two more
		/// discards reach 4.
		/// </summary>
		private void SendToGarbage()
		{
			AudioManager.PlayAudio(Sounds.skipTile);

			currentTile.Destroy();
			CreateNextTile();

			garbageLevel++;
			UpdateGarbageLevel();

			if (isTutorial)
			{
				ProceedToNextTutorial();
				return;
			}
			else
			{
				if(garbageLevel > 3)
					EndGame();
			}

			SaveGame();
		}

		/// <summary>
		/// Marks the game ended so SaveGame stops writing, then shows the result dialog and removes
		/// the save.
		/// </summary>
		private void EndGame()
		{
			isGameEnded = true;

			DialogBox.ShowEndGame(isHighScore, score);

			PlayerPrefs.DeleteSavedGame(difficulty);

			AdManager.ShowInterstitial();
		}

		/// <summary>
		/// Placement rule. In the tutorial only the listed cells are accepted, whatever the tile.
		/// Otherwise the cell must be empty, and a bonus tile may go on any empty cell. Any other
		/// tile needs at least one non-empty orthogonal neighbour, and each such neighbour must be
		/// a bonus tile or share its color or its symbol. A tile with symbol 2 and color 1 may sit
		/// beside symbol 6, color 1, but not beside symbol 6, color 8.
		/// </summary>
		private bool isPlaceable(Tile tile, int column, int row)
		{
			if (isTutorial)
			{
				foreach (var t in tutorialClickableTiles)
				{
					if (t.X == column && t.Y == row)
						return true;
				}
				return false;
			}

			if (!boardTiles[column, row].isEmpty)
				return false;

			if (tile.isBonus)
				return true;

			bool hasNeighbour = false;

			// The edge tests keep neighbour indices inside the grid.
			if (column != 0 && !boardTiles[column - 1, row].isEmpty)
			{
				hasNeighbour = true;

				if (!boardTiles[column - 1, row].isBonus &&
					boardTiles[column - 1, row].color != tile.color &&
					boardTiles[column - 1, row].symbol != tile.symbol)
					return false;
			}

			if (column != columns - 1 && !boardTiles[column + 1, row].isEmpty)
			{
				hasNeighbour = true;

				if (!boardTiles[column + 1, row].isBonus &&
					boardTiles[column + 1, row].color != tile.color &&
					boardTiles[column + 1, row].symbol != tile.symbol)
					return false;
			}

			if (row != 0 && !boardTiles[column, row - 1].isEmpty)
			{
				hasNeighbour = true;

				if (!boardTiles[column, row - 1].isBonus &&
					boardTiles[column, row - 1].color != tile.color &&
					boardTiles[column, row - 1].symbol != tile.symbol)
					return false;
			}

			if (row != rows - 1 && !boardTiles[column, row + 1].isEmpty)
			{
				hasNeighbour = true;

				if (!boardTiles[column, row + 1].isBonus &&
					boardTiles[column, row + 1].color != tile.color &&
					boardTiles[column, row + 1].symbol != tile.symbol)
					return false;
			}

			return hasNeighbour;
		}

		/// <summary>
		/// True when no cell in the column is empty.
		/// </summary>
		private bool CheckIfColumnComplete(int column)
		{
			for (int row = 0; row < rows; row++)
			{
				if (boardTiles[column, row].isEmpty)
				{
					return false;
				}
			}

			return true;
		}

		private bool CheckIfRowComplete(int row)
		{
			for (int column = 0; column < columns; column++)
			{
				if (boardTiles[column, row].isEmpty)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Both lines are tested before either is cleared, so a tile that completes a row and a
		/// column clears both and earns the 12× bonus twice, with one sound. Clearing swaps each
		/// cell for a filled-empty tile, marks it in isFilled and resets the bin count.
		/// </summary>
		private void CheckIfRowOrColumnComplete(int column, int row)
		{
			bool isColumnComplete = CheckIfColumnComplete(column);
			bool isRowComplete = CheckIfRowComplete(row);

			if(isRowComplete || isColumnComplete)
				AudioManager.PlayAudio(Sounds.clearRow);

			if (isColumnComplete)
			{
				for (int rowCount = 0; rowCount < rows; rowCount++)
				{
					// isFilled is set after PlaceTile, so the scoring inside PlaceTile sees the
					// cell's earlier state.
					PlaceTile(Tile.FilledEmpty(GameManager.CurrentScene), column, rowCount, false);
					isFilled[column, rowCount] = true;
				}

				garbageLevel = 0;
				UpdateGarbageLevel();

				// The line bonus is 12 times the base placement score: 24 points at difficulty 1,
				// level 0.
				score += 12 * (int) Math.Floor(Math.Pow(1.2f, level + Math.Pow(difficulty, 2) + 3 * difficulty));
				UpdateScore();

				SaveGame();
			}

			if (isRowComplete)
			{
				for (int columnCount = 0; columnCount < columns; columnCount++)
				{
					PlaceTile(Tile.FilledEmpty(GameManager.CurrentScene), columnCount, row, false);
					isFilled[columnCount, row] = true;
				}

				garbageLevel = 0;
				UpdateGarbageLevel();

				score += 12 * (int) Math.Floor(Math.Pow(1.2f, level + Math.Pow(difficulty, 2) + 3 * difficulty));
				UpdateScore();

				SaveGame();
			}
		}

		/// <summary>
		/// The level is complete once every cell has been cleared at least once as part of a row or
		/// column. The bonus is 50 times the base score.
		/// </summary>
		private void CheckLevelComplete()
		{
			for (int i = 0; i < columns; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					if (!isFilled[i, j])
						return;
				}
			}

			AudioManager.PlayAudio(Sounds.passLevel);

			score += 50 * (int) Math.Floor(Math.Pow(1.2f, level + Math.Pow(difficulty, 2) + 3 * difficulty));
			UpdateScore();

			// LoadNextLevel runs synchronously up to its first await, so level is already
			// incremented when SaveGame below stores it along with the all-true isFilled grid.
			// LoadSaved detects that grid.
			LoadNextLevel();

			SaveGame();
		}

		/// <summary>
		/// Moves to the next level in the background: bumps level, locks input, shows WELL DONE and
		/// waits one second. It then fades a white curtain in over 200 steps of 5 ms, rebuilds the
		/// board under it for the new level, fades back out and unlocks input.
		/// </summary>
		private async void LoadNextLevel()
		{
			level++;
			isLocked = true;

			// The curtain is created on first use only.
			if(curtainRenderer == null)
				CreateCurtain();

			curtainRenderer.SetAlpha(0f);

			PlaceWellDone();
			await Task.Delay(1000);

			await Task.Run(async () =>
			{
				float counter = 0f;
				
				while(counter < 1000f)
				{
					counter += 5f;

					curtainRenderer.SetAlpha(counter / 1000f);
					await Task.Delay(5);
				}

				curtainRenderer.SetAlpha(1f);
			});

			wellDoneObject.Destroy();

			UpdateLevel();

			// Stops if another game became current during the fade.
			if (GameManager.game != this)
				return;

			// The old tiles are destroyed and cleared so CreateBoard starts a fresh current and
			// preview pair.
			currentTile.Destroy();
			currentTile = null;

			nextTile.Destroy();
			nextTile = null;

			CreateBoard();

			await Task.Run(async () =>
			{
				float counter = 0f;
				
				while(counter < 1000f)
				{
					counter += 5f;

					curtainRenderer.SetAlpha(1f - counter / 1000f);
					await Task.Delay(5);
				}

				curtainRenderer.SetAlpha(0f);
			});

			isLocked = false;
		}

		/// <summary>
		/// Writes the whole board, score, level, bin count and both pending tiles into this
		/// difficulty's save slot; skipped in the tutorial and after the game has ended.
		/// </summary>
		public void SaveGame()
		{
			if (isTutorial)
			{
				return;
			}

			if (isGameEnded)
			{
				return;
			}

			PlayerPrefs.SaveGame(new SavedGame(columns, rows, boardTiles, isFilled, score, level, difficulty, garbageLevel, currentTile, nextTile), difficulty);
		}

		/// <summary>
		/// Restores a save onto a game the constructor has already built, replacing the
		/// constructor's board, current tile and preview.
		/// </summary>
		public void LoadSaved(SavedGame savedGame)
		{
			// saved while the next level was loading: the board laid for the new level stays
			if (!savedGame.isFilled.Cast<bool>().Contains(false))
			{
				savedGame.tiles = boardTiles;
				savedGame.isFilled = isFilled;
			}

			// load is filled & tiles
			isFilled = savedGame.isFilled;
			// Each saved cell is rebuilt as a fresh tile of the same kind in the current scene,
			// placed with isStart so nothing scores or saves.
			for (var i = 0; i < columns; i++)
			{
				for (var j = 0; j < rows; j++)
				{
					if (savedGame.tiles[i, j].isEmpty)
					{
						if (isFilled[i, j])
						{
							PlaceTile(Tile.FilledEmpty(GameManager.CurrentScene), i, j, true);
						}
						else
						{
							PlaceTile(Tile.Empty(GameManager.CurrentScene), i, j, true);
						}
					}
					else if (savedGame.tiles[i, j].isBonus)
					{
						PlaceTile(Tile.Bonus(GameManager.CurrentScene), i, j, true);
					}
					else
					{
						var tile = new Tile(GameManager.CurrentScene, savedGame.tiles[i, j].symbol, savedGame.tiles[i, j].color);
						PlaceTile(tile, i, j, true);
					}
				}
			}

			// UpdateScore runs after the restored score is set, so it may also update the stored
			// best.
			score = savedGame.score;
			level = savedGame.level;

			UpdateScore();
			UpdateLevel();

			CreateCurrentTile(savedGame.currentTile);
			CreateNextTile(savedGame.nextTile);

			// garbageLevel is restored only after the rebuild loop, because each PlaceTile call in
			// that loop lowers the count.
			garbageLevel = savedGame.garbageLevel;
			UpdateGarbageLevel();
		}

		/// <summary>
		/// Builds a tutorial session: a 4×4 grid with tiles sized as for an 8-column board, centred
		/// on screen in both directions. The current, preview and bin slots sit two strides above
		/// row 0, over columns 1, 2 and 3.
		/// </summary>
		public static SymbolicsGame Tutorial(Action tutorialEndAction)
		{
			var game = new SymbolicsGame();

			game.tutorialEndAction = tutorialEndAction;

			game.pieceSize = Screen.Width * 0.9f / (1f + (8 - 1) * pieceOffset);
			Tile.scale = game.pieceSize;

			game.columns = 4;
			game.rows = 4;

			// Centres the board: the grid spans pieceSize·(1 + 3·0.96) = 3.88 tiles, and half the
			// leftover space plus half a tile gives the centre of column 0.
			game.boardX = (Screen.Width - game.pieceSize * (1 + (game.columns - 1) * pieceOffset)) * 0.5f + game.pieceSize * 0.5f;
			game.boardY = (Screen.Height - game.pieceSize * (1 + (game.rows - 1) * pieceOffset)) * 0.5f + game.pieceSize * 0.5f;

			game.currentPiecePos = new Vector2(game.boardX + game.pieceSize * 1 * pieceOffset, game.boardY - game.pieceSize * 2 * pieceOffset);
			game.nextPiecePos = new Vector2(game.boardX + game.pieceSize * 2 * pieceOffset, game.boardY - game.pieceSize * 2 * pieceOffset);
			game.garbagePos = new Vector2(game.boardX + game.pieceSize * 3 * pieceOffset, game.boardY - game.pieceSize * 2 * pieceOffset);

			game.boardTiles = new Tile[game.columns, game.rows];
			game.isFilled = new bool[game.columns, game.rows];

			game.isTutorial = true;

			game.LoadFirstTutorial();

			return game;
		}

		/// <summary>
		/// Marks each clickable cell with a glow tile; ProceedToNextTutorial later finds these by
		/// isGlow.
		/// </summary>
		private void PlaceGlowTiles()
		{
			for (int i = 0; i < tutorialClickableTiles.Length; i++)
			{
				PlaceTile(Tile.GlowTile(GameManager.CurrentScene), tutorialClickableTiles[i].X, tutorialClickableTiles[i].Y, true);
			}
		}

		/// <summary>
		/// The skip button ends the tutorial at any step through EndTutorial.
		/// </summary>
		private void PlaceSkipTutorialButton()
		{
			var color = new Color(112, 111, 178);

			var skipTutorialButton = new Button(GameManager.CurrentScene, "x", color, EndTutorial);
			skipTutorialButton.transform.MoveTo(new Vector2(Screen.Width * 0.9f, Screen.Height * 0.07f));
			skipTutorialButton.textRenderer.SetDynamicSize(pieceSize * 0.3f);
		}

		/// <summary>
		/// Step 0: starts a new scene, then lays out an empty grid, a curtain, the glow cells,
		/// fixed current and preview tiles, one placed tile and a dialog.
		/// </summary>
		private void LoadFirstTutorial()
		{
			GameManager.CurrentScene = new Scene();

			tutorialLevel = 0;

			for (int i = 0; i < columns; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					PlaceTile(Tile.Empty(GameManager.CurrentScene), i, j, true);
				}
			}

			CreateCurtain();

			tutorialClickableTiles = new[] {new Point(0, 1), new Point(1, 2), new Point(0, 3)};

			PlaceGlowTiles();

			nextTile = new Tile(GameManager.CurrentScene, 2, 3);
			nextTile.transform.MoveTo(nextPiecePos);
			nextTile.transform.SetScale(nextPieceScale * pieceSize);

			currentTile = new Tile(GameManager.CurrentScene, 2, 1);
			currentTile.transform.MoveTo(currentPiecePos);
			currentTile.transform.SetScale(currentPieceScale * pieceSize);

			var redCircle = new Tile(GameManager.CurrentScene, 6, 1);

			PlaceTile(redCircle, 0, 2, true);

			var dialogObject = new GameObject(GameManager.CurrentScene);
			dialogObject.AddComponent(new SpriteRenderer(Resources.TutorialBox, 0.2f));

			dialogObject.transform.MoveTo(new Vector2(boardX + pieceSize * 3f * pieceOffset, boardY));
			dialogObject.transform.SetScale(pieceSize * 1.32f);

			var textColor = new Color(61, 58, 89);
			var boldTextColor = new Color(112, 111, 178);

			var firstTextObject = new GameObject(GameManager.CurrentScene);
			var firstText = new TextRenderer("place the coming tile", textColor, Fonts.MainFont);
			firstTextObject.AddComponent(firstText);
			firstText.SetCenterAlignment();
			firstTextObject.transform.MoveTo(dialogObject.transform.Position - new Vector2(0f, pieceSize * 0.5f));
			firstText.SetDynamicSize(pieceSize * 3.2f);

			// The scale that SetDynamicSize gives the first line is reused for the other lines, so
			// all dialog lines match.
			var dialogTextScale = firstText.Scale;

			PlaceSkipTutorialButton();

			var secondTextObject = new GameObject(GameManager.CurrentScene);
			var secondText = new TextRenderer("next to a tile with", textColor, Fonts.MainFont);
			secondTextObject.AddComponent(secondText);
			secondText.SetCenterAlignment();
			secondTextObject.transform.MoveTo(dialogObject.transform.Position);

			secondText.SetScale(dialogTextScale);

			var thirdTextObject = new GameObject(GameManager.CurrentScene);
			var thirdText = new TextRenderer("SAME COLOR", boldTextColor, Fonts.MainFont);
			thirdTextObject.AddComponent(thirdText);
			thirdText.SetCenterAlignment();
			thirdTextObject.transform.MoveTo(dialogObject.transform.Position + new Vector2(0f, pieceSize * 0.57f));

			thirdText.SetScale(dialogTextScale);

			tutorialDialogObjects = new List<GameObject>
			{
				dialogObject, firstTextObject, secondTextObject, thirdTextObject
			};
		}

		/// <summary>
		/// Step 1 has the same structure as step 0 with a different fixed layout; the new curtain
		/// starts opaque so ProceedToNextTutorial can fade it out.
		/// </summary>
		private void LoadSecondTutorial()
		{
			GameManager.CurrentScene = new Scene();

			tutorialLevel = 1;

			for (int i = 0; i < columns; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					PlaceTile(Tile.Empty(GameManager.CurrentScene), i, j, true);
				}
			}

			CreateCurtain();
			curtainRenderer.SetAlpha(1f);

			tutorialClickableTiles = new[] {new Point(0, 0), new Point(1, 1)};

			PlaceGlowTiles();

			nextTile = new Tile(GameManager.CurrentScene, 6, 8);
			nextTile.transform.MoveTo(nextPiecePos);
			nextTile.transform.SetScale(nextPieceScale * pieceSize);

			currentTile = new Tile(GameManager.CurrentScene, 2, 3);
			currentTile.transform.MoveTo(currentPiecePos);
			currentTile.transform.SetScale(currentPieceScale * pieceSize);

			var redCircle = new Tile(GameManager.CurrentScene, 6, 1);
			var orangeCircle = new Tile(GameManager.CurrentScene, 2, 1);

			PlaceTile(redCircle, 0, 2, true);
			PlaceTile(orangeCircle, 0, 1, true);

			var dialogObject = new GameObject(GameManager.CurrentScene);
			dialogObject.AddComponent(new SpriteRenderer(Resources.TutorialBox, 0.2f));

			dialogObject.transform.MoveTo(new Vector2(boardX + pieceSize * 3f * pieceOffset, boardY + pieceSize * 3.5f));
			dialogObject.transform.SetScale(new Vector2(pieceSize * 1.5f, pieceSize * 1.32f));

			var textColor = new Color(61, 58, 89);
			var boldTextColor = new Color(112, 111, 178);

			PlaceSkipTutorialButton();

			var firstTextObject = new GameObject(GameManager.CurrentScene);
			var firstText = new TextRenderer("place the coming tile", textColor, Fonts.MainFont);
			firstTextObject.AddComponent(firstText);
			firstText.SetCenterAlignment();
			firstTextObject.transform.MoveTo(dialogObject.transform.Position - new Vector2(0f, pieceSize * 0.5f));
			firstText.SetDynamicSize(pieceSize * 3.2f);

			var dialogTextScale = firstText.Scale;

			var secondTextObject = new GameObject(GameManager.CurrentScene);
			var secondText = new TextRenderer("next to a tile with", textColor, Fonts.MainFont);
			secondTextObject.AddComponent(secondText);
			secondText.SetCenterAlignment();
			secondTextObject.transform.MoveTo(dialogObject.transform.Position);

			secondText.SetScale(dialogTextScale);

			var thirdTextObject = new GameObject(GameManager.CurrentScene);
			var thirdText = new TextRenderer("SAME SYMBOL", boldTextColor, Fonts.MainFont);
			thirdTextObject.AddComponent(thirdText);
			thirdText.SetCenterAlignment();
			thirdTextObject.transform.MoveTo(dialogObject.transform.Position + new Vector2(0f, pieceSize * 0.57f));

			thirdText.SetScale(dialogTextScale);

			tutorialDialogObjects = new List<GameObject>
			{
				dialogObject, firstTextObject, secondTextObject, thirdTextObject
			};
		}

		/// <summary>
		/// Step 2: one clickable cell and a two-line dialog.
		/// </summary>
		private void LoadThirdTutorial()
		{
			GameManager.CurrentScene = new Scene();

			tutorialLevel = 2;

			for (int i = 0; i < columns; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					PlaceTile(Tile.Empty(GameManager.CurrentScene), i, j, true);
				}
			}

			CreateCurtain();
			curtainRenderer.SetAlpha(1f);

			tutorialClickableTiles = new[] {new Point(0, 3)};

			PlaceGlowTiles();

			nextTile = new Tile(GameManager.CurrentScene, 20, 4);
			nextTile.transform.MoveTo(nextPiecePos);
			nextTile.transform.SetScale(nextPieceScale * pieceSize);

			currentTile = new Tile(GameManager.CurrentScene, 6, 8);
			currentTile.transform.MoveTo(currentPiecePos);
			currentTile.transform.SetScale(currentPieceScale * pieceSize);

			var redCircle = new Tile(GameManager.CurrentScene, 6, 1);
			var orangeCircle = new Tile(GameManager.CurrentScene, 2, 1);
			var orangeSquare = new Tile(GameManager.CurrentScene, 2, 3);

			PlaceTile(redCircle, 0, 2, true);
			PlaceTile(orangeCircle, 0, 1, true);
			PlaceTile(orangeSquare, 0, 0, true);

			var dialogObject = new GameObject(GameManager.CurrentScene);
			dialogObject.AddComponent(new SpriteRenderer(Resources.TutorialBox, 0.2f));

			dialogObject.transform.MoveTo(new Vector2(boardX + pieceSize * 3f * pieceOffset, boardY));
			dialogObject.transform.SetScale(new Vector2(pieceSize * 0.75f, pieceSize));

			var textColor = new Color(61, 58, 89);

			PlaceSkipTutorialButton();

			var firstTextObject = new GameObject(GameManager.CurrentScene);
			var firstText = new TextRenderer("place the coming tile", textColor, Fonts.MainFont);
			firstTextObject.AddComponent(firstText);
			firstText.SetCenterAlignment();
			firstTextObject.transform.MoveTo(dialogObject.transform.Position - new Vector2(0f, pieceSize * 0.25f));
			firstText.SetDynamicSize(pieceSize * 3.2f);

			var dialogTextScale = firstText.Scale;

			// The line is sized from the shared tutorial phrase before its text is replaced, so
			// its scale matches the other steps.
			firstText.SetText("complete");

			var secondTextObject = new GameObject(GameManager.CurrentScene);
			var secondText = new TextRenderer("full column", textColor, Fonts.MainFont);
			secondTextObject.AddComponent(secondText);
			secondText.SetCenterAlignment();
			secondTextObject.transform.MoveTo(dialogObject.transform.Position + new Vector2(0f, pieceSize * 0.25f));

			secondText.SetScale(dialogTextScale);

			tutorialDialogObjects = new List<GameObject>
			{
				dialogObject, firstTextObject, secondTextObject
			};
		}

		/// <summary>
		/// Step 3: every cell starts as a filled-empty tile, and one cell is clickable.
		/// </summary>
		private void LoadFourthTutorial()
		{
			GameManager.CurrentScene = new Scene();

			tutorialLevel = 3;

			for (int i = 0; i < columns; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					PlaceTile(Tile.FilledEmpty(GameManager.CurrentScene), i, j, true);
				}
			}

			CreateCurtain();
			curtainRenderer.SetAlpha(1f);

			tutorialClickableTiles = new[] {new Point(3, 3)};

			PlaceGlowTiles();

			nextTile = new Tile(GameManager.CurrentScene, 5, 0);
			nextTile.transform.MoveTo(nextPiecePos);
			nextTile.transform.SetScale(nextPieceScale * pieceSize);

			currentTile = new Tile(GameManager.CurrentScene, 16, 2);
			currentTile.transform.MoveTo(currentPiecePos);
			currentTile.transform.SetScale(currentPieceScale * pieceSize);

			var blackSquare = new Tile(GameManager.CurrentScene, 13, 3);
			var orangeSquare = new Tile(GameManager.CurrentScene, 15, 3);
			var greenSquare = new Tile(GameManager.CurrentScene, 15, 2);

			PlaceTile(blackSquare, 0, 3, true);
			PlaceTile(orangeSquare, 1, 3, true);
			PlaceTile(greenSquare, 2, 3, true);

			var dialogObject = new GameObject(GameManager.CurrentScene);
			dialogObject.AddComponent(new SpriteRenderer(Resources.TutorialBox, 0.2f));

			dialogObject.transform.MoveTo(new Vector2(boardX + pieceSize * 3f * pieceOffset, boardY));
			dialogObject.transform.SetScale(new Vector2(pieceSize * 1.4f));

			var textColor = new Color(61, 58, 89);

			PlaceSkipTutorialButton();

			var firstTextObject = new GameObject(GameManager.CurrentScene);
			var firstText = new TextRenderer("place the coming tile", textColor, Fonts.MainFont);
			firstTextObject.AddComponent(firstText);
			firstText.SetCenterAlignment();
			firstTextObject.transform.MoveTo(dialogObject.transform.Position - new Vector2(0f, pieceSize * 0.5f));
			firstText.SetDynamicSize(pieceSize * 3.2f);

			var dialogTextScale = firstText.Scale;

			firstText.SetText("destroy all tiles,");

			var secondTextObject = new GameObject(GameManager.CurrentScene);
			var secondText = new TextRenderer("turn white tiles to gray,", textColor, Fonts.MainFont);
			secondTextObject.AddComponent(secondText);
			secondText.SetCenterAlignment();
			secondTextObject.transform.MoveTo(dialogObject.transform.Position);

			secondText.SetScale(dialogTextScale);

			var thirdTextObject = new GameObject(GameManager.CurrentScene);
			var thirdText = new TextRenderer("move on to next level", textColor, Fonts.MainFont);
			thirdTextObject.AddComponent(thirdText);
			thirdText.SetCenterAlignment();
			thirdTextObject.transform.MoveTo(dialogObject.transform.Position + new Vector2(0f, pieceSize * 0.5f));

			thirdText.SetScale(dialogTextScale);

			tutorialDialogObjects = new List<GameObject>
			{
				dialogObject, firstTextObject, secondTextObject, thirdTextObject
			};
		}

		/// <summary>
		/// Step 4: no clickable cells, so the bin, which HandleTouch allows at this step, is the
		/// only accepted action. The garbage field gets a new bin in the new scene, highlighted by
		/// garbageBackRenderer, and the current and preview slots shift one stride left.
		/// </summary>
		private void LoadFifthTutorial()
		{
			GameManager.CurrentScene = new Scene();

			tutorialLevel = 4;

			for (int i = 0; i < columns; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					PlaceTile(Tile.Empty(GameManager.CurrentScene), i, j, true);
				}
			}

			CreateCurtain();
			curtainRenderer.SetAlpha(1f);

			// An empty array makes isPlaceable reject every cell.
			tutorialClickableTiles = new Point[0];

			var garbageObject = new GameObject(GameManager.CurrentScene);

			garbage = new SpriteRenderer(Resources.Garbage[0], 0.7f);

			garbageObject.AddComponent(garbage);
			garbageObject.transform.MoveTo(garbagePos);
			garbageObject.transform.SetScale(pieceSize);

			currentPiecePos = new Vector2(boardX, boardY - pieceSize * 2 * pieceOffset);
			nextPiecePos = new Vector2(boardX + pieceSize * 1 * pieceOffset, boardY - pieceSize * 2 * pieceOffset);

			garbageBackRenderer = new SpriteRenderer(Resources.GlowTile, 0.9f);
			garbageObject.AddComponent(garbageBackRenderer);

			nextTile = new Tile(GameManager.CurrentScene, 6, 8);
			nextTile.transform.MoveTo(nextPiecePos);
			nextTile.transform.SetScale(nextPieceScale * pieceSize);

			currentTile = new Tile(GameManager.CurrentScene, 15, 2);
			currentTile.transform.MoveTo(currentPiecePos);
			currentTile.transform.SetScale(currentPieceScale * pieceSize);

			var redCircle = new Tile(GameManager.CurrentScene, 6, 1);
			var orangeCircle = new Tile(GameManager.CurrentScene, 2, 1);
			var orangeSquare = new Tile(GameManager.CurrentScene, 2, 3);

			PlaceTile(redCircle, 0, 2, true);
			PlaceTile(orangeCircle, 0, 1, true);
			PlaceTile(orangeSquare, 0, 0, true);

			var dialogObject = new GameObject(GameManager.CurrentScene);
			dialogObject.AddComponent(new SpriteRenderer(Resources.TutorialBox, 0.2f));
			dialogObject.transform.MoveTo(new Vector2(boardX + pieceSize * 3f * pieceOffset, boardY + pieceSize * 3.5f));
			dialogObject.transform.SetScale(new Vector2(pieceSize * 1.4f, pieceSize * 1.4f));

			var textColor = new Color(61, 58, 89);

			PlaceSkipTutorialButton();

			var firstTextObject = new GameObject(GameManager.CurrentScene);
			var firstText = new TextRenderer("place the coming tile", textColor, Fonts.MainFont);
			firstTextObject.AddComponent(firstText);
			firstText.SetCenterAlignment();
			firstTextObject.transform.MoveTo(dialogObject.transform.Position - new Vector2(0f, pieceSize * 0.75f));
			firstText.SetDynamicSize(pieceSize * 3.2f);

			var dialogTextScale = firstText.Scale;

			firstText.SetText("you can throw the");

			var secondTextObject = new GameObject(GameManager.CurrentScene);
			var secondText = new TextRenderer("coming tile to trash", textColor, Fonts.MainFont);
			secondTextObject.AddComponent(secondText);
			secondText.SetCenterAlignment();
			secondTextObject.transform.MoveTo(dialogObject.transform.Position - new Vector2(0f, pieceSize * 0.25f));

			secondText.SetScale(dialogTextScale);

			var thirdTextObject = new GameObject(GameManager.CurrentScene);
			var thirdText = new TextRenderer("3 times until you have", textColor, Fonts.MainFont);
			thirdTextObject.AddComponent(thirdText);
			thirdText.SetCenterAlignment();
			thirdTextObject.transform.MoveTo(dialogObject.transform.Position + new Vector2(0f, pieceSize * 0.25f));

			thirdText.SetScale(dialogTextScale);

			var fourthTextObject = new GameObject(GameManager.CurrentScene);
			var fourthText = new TextRenderer("a tile to place", textColor, Fonts.MainFont);
			fourthTextObject.AddComponent(fourthText);
			fourthText.SetCenterAlignment();
			fourthTextObject.transform.MoveTo(dialogObject.transform.Position + new Vector2(0f, pieceSize * 0.75f));

			fourthText.SetScale(dialogTextScale);

			tutorialDialogObjects = new List<GameObject>
			{
				dialogObject, firstTextObject, secondTextObject, thirdTextObject, fourthTextObject
			};
		}

		/// <summary>
		/// Step 5: the current tile is a bonus tile, and every cell not already holding a tile is
		/// clickable (14 of 16). This step places no glow tiles.
		/// </summary>
		private void LoadSixthTutorial()
		{
			GameManager.CurrentScene = new Scene();

			tutorialLevel = 5;

			for (int i = 0; i < columns; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					PlaceTile(Tile.Empty(GameManager.CurrentScene), i, j, true);
				}
			}

			CreateCurtain();
			curtainRenderer.SetAlpha(1f);

			tutorialClickableTiles = new[] {new Point(1, 0), new Point(2, 0), new Point(3, 0),
											new Point(0, 1), new Point(1, 1), new Point(2, 1), new Point(3, 1),
											new Point(1, 2), new Point(2, 2), new Point(3, 2),
											new Point(0, 3), new Point(1, 3), new Point(2, 3), new Point(3, 3)};

			var garbageObject = new GameObject(GameManager.CurrentScene);

			garbage = new SpriteRenderer(Resources.Garbage[0], 0f);

			garbageObject.AddComponent(garbage);
			garbageObject.transform.MoveTo(garbagePos);
			garbageObject.transform.SetScale(pieceSize);

			currentPiecePos = new Vector2(boardX, boardY - pieceSize * 2 * pieceOffset);
			nextPiecePos = new Vector2(boardX + pieceSize * 1 * pieceOffset, boardY - pieceSize * 2 * pieceOffset);

			nextTile = new Tile(GameManager.CurrentScene, 6, 8);
			nextTile.transform.MoveTo(nextPiecePos);
			nextTile.transform.SetScale(nextPieceScale * pieceSize);

			currentTile = Tile.Bonus(GameManager.CurrentScene);
			currentTile.transform.MoveTo(currentPiecePos);
			currentTile.transform.SetScale(currentPieceScale * pieceSize);

			var redCircle = new Tile(GameManager.CurrentScene, 6, 1);
			var orangeSquare = new Tile(GameManager.CurrentScene, 2, 3);

			PlaceTile(redCircle, 0, 2, true);
			PlaceTile(orangeSquare, 0, 0, true);

			var dialogObject = new GameObject(GameManager.CurrentScene);
			dialogObject.AddComponent(new SpriteRenderer(Resources.TutorialBox, 0.2f));

			dialogObject.transform.MoveTo(new Vector2(boardX + pieceSize * 3f * pieceOffset, boardY + pieceSize * 5f));
			dialogObject.transform.SetScale(new Vector2(pieceSize * 1.2f, pieceSize * 1.4f));

			var textColor = new Color(61, 58, 89);
			var boldTextColor = new Color(112, 111, 178);

			PlaceSkipTutorialButton();

			var firstTextObject = new GameObject(GameManager.CurrentScene);
			var firstText = new TextRenderer("place the coming tile", textColor, Fonts.MainFont);
			firstTextObject.AddComponent(firstText);
			firstText.SetCenterAlignment();
			firstTextObject.transform.MoveTo(dialogObject.transform.Position - new Vector2(0f, pieceSize * 0.5f));
			firstText.SetDynamicSize(pieceSize * 3.2f);

			var dialogTextScale = firstText.Scale;

			firstText.SetText("you can place");

			var secondTextObject = new GameObject(GameManager.CurrentScene);
			var secondText = new TextRenderer("diamond tile", boldTextColor, Fonts.MainFont);
			secondTextObject.AddComponent(secondText);
			secondText.SetCenterAlignment();
			secondTextObject.transform.MoveTo(dialogObject.transform.Position);

			secondText.SetScale(dialogTextScale);

			var thirdTextObject = new GameObject(GameManager.CurrentScene);
			var thirdText = new TextRenderer("on any empty tile", textColor, Fonts.MainFont);
			thirdTextObject.AddComponent(thirdText);
			thirdText.SetCenterAlignment();
			thirdTextObject.transform.MoveTo(dialogObject.transform.Position + new Vector2(0f, pieceSize * 0.5f));

			thirdText.SetScale(dialogTextScale);

			tutorialDialogObjects = new List<GameObject>
			{
				dialogObject, firstTextObject, secondTextObject, thirdTextObject
			};
		}

		/// <summary>
		/// Builds the WELL DONE panel from a box, a text and a tick, each attached to
		/// wellDoneObject so the group hangs from that one object, which LoadNextLevel destroys.
		/// </summary>
		private void PlaceWellDone()
		{
			wellDoneObject = new GameObject(GameManager.CurrentScene);

			var dialogObject = new GameObject(GameManager.CurrentScene);
			dialogObject.AddComponent(new SpriteRenderer(Resources.TutorialMessage, 0.3f));
			dialogObject.transform.MoveTo(new Vector2(Screen.Width * 0.5f, Screen.Height * 0.5f));
			dialogObject.transform.SetScale(pieceSize * 1.25f);

			var textColor = new Color(61, 58, 89);

			dialogObject.AttachToParent(wellDoneObject);

			var wellDoneText = new GameObject(GameManager.CurrentScene);
			var text = new TextRenderer("WELL DONE", textColor, Fonts.MainFont);
			wellDoneText.AddComponent(text);
			text.SetCenterAlignment();
			wellDoneText.transform.MoveTo(dialogObject.transform.Position + new Vector2(-pieceSize * 0.3f, pieceSize * 0.03f));
			text.SetDynamicSize(pieceSize * 2f);

			wellDoneText.AttachToParent(wellDoneObject);

			var tickObject = new GameObject(GameManager.CurrentScene);
			tickObject.AddComponent(new SpriteRenderer(Resources.Tick, 0.2f));
			tickObject.transform.MoveTo(dialogObject.transform.Position + new Vector2(pieceSize * 1.2f, 0f));
			tickObject.transform.SetScale(pieceSize * 1.2f);

			tickObject.AttachToParent(wellDoneObject);
		}

		/// <summary>
		/// Creates a full-screen white sprite at alpha 0, which the fades use to hide board
		/// rebuilding.
		/// </summary>
		private void CreateCurtain()
		{
			curtainRenderer = new SpriteRenderer(Resources.White, 0f);

			var curtainObject = new GameObject(GameManager.CurrentScene);
			curtainObject.AddComponent(curtainRenderer);
			curtainRenderer.SetAlpha(0f);

			curtainObject.transform.Position = new Vector2(Screen.Width * 0.5f, Screen.Height * 0.5f);
			curtainObject.transform.SetScale(new Vector2(Screen.Width, Screen.Height));
		}

		/// <summary>
		/// Records that the tutorial is completed, then hands control to the callback given to
		/// Tutorial.
		/// </summary>
		private void EndTutorial()
		{
			PlayerPrefs.SetInt("tutorialCompleted", 1);

			tutorialEndAction();
		}
	}
}
