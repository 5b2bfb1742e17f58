/*
 * Cross-fades between the two menu pictures in a loop: the second image fades in over 3 s, holds
 * for 1.5 s, fades out over 3 s and holds again, so one cycle lasts 9 s.
 */
using LanriZo;
using Microsoft.Xna.Framework;

namespace Symbolics
{
	public class MenuImage : GameObject
	{
		private bool isShowing = true;
		private bool isStaying;

		private const float transitionTime = 3f;
		private const float stayTime = 1.5f;

		/// <summary>
		/// Seconds spent in the current phase; reset to 0 whenever a phase ends, so any overshoot
		/// is dropped.
		/// </summary>
		private float counter;

		private SpriteRenderer firstImage;
		private SpriteRenderer secondImage;

		public MenuImage (Scene scene) : base (scene)
		{
			firstImage = new SpriteRenderer (Resources.MenuImages [0], 1f);
			secondImage = new SpriteRenderer (Resources.MenuImages [1], 1f);

			firstImage.SetAlpha (1f);
			secondImage.SetAlpha (0f);

			AddComponent (firstImage);
			AddComponent (secondImage);
		}

		public override void Update (GameTime gameTime)
		{
			counter += (float)gameTime.ElapsedGameTime.TotalSeconds;

			if (isStaying)
			{
				if (counter < stayTime)
					return;
				counter = 0f;
				isStaying = false;
				return;
			}

			if (isShowing)
			{
				// Only the second image's alpha changes; the first stays at 1 throughout.
				secondImage.SetAlpha (MathHelper.Lerp (0f, 1f, counter / transitionTime));
				if (counter >= transitionTime)
				{
					counter = 0f;
					isShowing = !isShowing;
					isStaying = true;
				}
			}
			else
			{
				secondImage.SetAlpha (MathHelper.Lerp (1f, 0f, counter / transitionTime));
				if (counter >= transitionTime)
				{
					counter = 0f;
					isShowing = !isShowing;
					isStaying = true;
				}
			}
		}
	}
}
