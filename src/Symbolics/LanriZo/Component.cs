/*
 * Base class for parts attached to a GameObject: the owner forwards Draw and Update to each
 * component, and changes to activity or ownership raise RenderManager's changed flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LanriZo
{
    public abstract class Component
    {
        /// <summary>
        /// Checked by each renderer's own Draw; GameObject does not skip inactive components.
        /// </summary>
        public bool isActive { get; private set; }

        public GameObject parentObject;

        public Component()
        {
            isActive = true;
        }

        public void SetActive(bool isActive)
        {
            this.isActive = isActive;
            RenderManager.SetChanged(true);
        }

        public void SetParentObject(GameObject gameObject)
        {
            parentObject = gameObject;
            RenderManager.SetChanged(true);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {

        }

        public virtual void Update(GameTime gameTime)
        {

        }
    }
}
