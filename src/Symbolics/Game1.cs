/*
 * Sets up the MonoGame window at the size held in Screen, so Screen.Width and Screen.Height must
 * be assigned before Game1 is constructed. LoadContent reads the textures, sounds and music
 * straight from files under the content folder next to the executable, with only the font going
 * through the content pipeline, and stores them in static holders before calling GameManager.Init.
 * After that, every frame feeds the touch state to Touch, lets GameManager update, and draws
 * GameManager's objects in one sprite batch over its clear colour.
 */
using System;
using System.IO;
using LanriZo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Symbolics
{
	public class Game1 : Game
	{
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;

		public Game1()
		{
			graphics = new GraphicsDeviceManager(this);
			// The size is read here only once, so later changes to Screen do not resize the back
			// buffer.
			graphics.PreferredBackBufferWidth = Screen.Width;
			graphics.PreferredBackBufferHeight = Screen.Height;
			Content.RootDirectory = "Content";
		}

		protected override void LoadContent()
		{
			spriteBatch = new SpriteBatch(GraphicsDevice);

			Textures.mainTexture = LoadTexture("mainTexture.png");
			Textures.menuTexture = LoadTexture("menuTexture.png");
			Textures.splashTexture = LoadTexture("splashTexture.png");

			Fonts.MainFont = Content.Load<SpriteFont>("MainFont");

			Sounds.skipTile = LoadSound("skipTile.wav");
			Sounds.placeTile = LoadSound("placeTile.wav");
			Sounds.passLevel = LoadSound("passLevel.wav");
			Sounds.clearRow = LoadSound("clearRow.wav");
			// The song is opened from a file URI built from the same content path as the other
			// assets, not loaded through Content.
			Sounds.gameMusic = Song.FromUri("gameMusic", new Uri(ContentPath("gameMusic.ogg")));

			// Init is called after every asset holder above has been filled.
			GameManager.Init();
		}

		string ContentPath(string file)
		{
			return Path.Combine(AppContext.BaseDirectory, Content.RootDirectory, file);
		}

		Texture2D LoadTexture(string file)
		{
			// The stream is disposed once FromStream returns, and File.OpenRead throws if the file
			// is missing.
			using (var stream = File.OpenRead(ContentPath(file)))
				return Texture2D.FromStream(GraphicsDevice, stream);
		}

		SoundEffect LoadSound(string file)
		{
			using (var stream = File.OpenRead(ContentPath(file)))
				return SoundEffect.FromStream(stream);
		}

		protected override void Update(GameTime gameTime)
		{
			// Touches are read before GameManager.Update, so this frame's update sees this frame's
			// touches.
			Touch.GetTouches(TouchPanel.GetState());
			GameManager.Update(gameTime);

			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(GameManager.ClearColor);

			// BackToFront sorting makes each sprite's layer depth decide the order in which it is
			// drawn, not the order of the Draw calls.
			spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
			GameManager.Draw(spriteBatch);
			spriteBatch.End();

			base.Draw(gameTime);
		}
	}
}
