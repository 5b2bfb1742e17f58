/*
 * Keeps the scene's game objects in registration order and runs Update and Draw over them in that
 * order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanriZo
{
    public class Scene
    {
        public List<GameObject> gameObjects;

        public Scene()
        {
            gameObjects = new List<GameObject>();
        }

        /// <summary>
        /// Called by GameObject on construction or from AddToScene; duplicates are not checked.
        /// </summary>
        public void RegisterGameObject(GameObject gameObject)
        {
            gameObjects.Add(gameObject);
        }

        public void UnregisterGameObject(GameObject gameObject)
        {
            if(gameObjects.Contains(gameObject))
            {
                gameObjects.Remove(gameObject);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for(int i = 0; i < gameObjects.Count; i++)
            {
                gameObjects[i].Draw(spriteBatch);
            }
        }

        public void Update(GameTime gameTime)
        {
            // Count is reread on each pass, so objects registered during the loop are reached in
            // the same pass.
            for (int i = 0; i < gameObjects.Count; i++)
            {
                gameObjects[i].Update(gameTime);
            }
        }

        /// <summary>
        /// Drops the list, so the scene cannot register, update or draw anything afterwards.
        /// </summary>
        public void Destroy()
        {
            gameObjects = null;
        }
    }
}
