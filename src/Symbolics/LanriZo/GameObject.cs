/*
 * Holds a transform, a list of components and a parent-child hierarchy for one scene entity.
 * Constructing it with a scene registers the object there. The scene's Update and Draw loops call
 * this object's Update and Draw, which forward to the components in the order they were added.
 * Children are not updated or drawn through their parent: each one is in the scene's list itself,
 * and the parent link only affects realTransform. Every change raises RenderManager's changed
 * flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace LanriZo
{
    public class GameObject
    {
        private Scene scene;
        public Transform transform { get; private set; }
        public bool isActive { get; private set; }
        public List<Component> components { get; private set; }
        public List<GameObject> children { get; private set; }
        public GameObject parentObject { get; private set; }

        /// <summary>
        /// Leaves transform, both lists and scene null; AddToScene registers the object but does
        /// not create them.
        /// </summary>
        public GameObject()
        {

        }

        public GameObject(Scene scene)
        {
            transform = new Transform();
            isActive = true;
            components = new List<Component>();
            children = new List<GameObject>();
            this.scene = scene;
            scene.RegisterGameObject(this);
            RenderManager.SetChanged(true);
        }

        /// <summary>
        /// For a child, the world transform is built fresh on each access, so writing to it changes
        /// nothing. Positions add, scales multiply per axis and rotations add. Example: a parent at
        /// (100,50) with scale (2,2) and a child at local (10,0) with scale (0.5,0.5) give (110,50)
        /// with scale (1,1).
        /// </summary>
        public Transform realTransform
        {
            get {
                if(parentObject == null)
                {
                    return transform;
                }
                else
                {
                    return new Transform
                    {
                        Position = this.transform.Position + parentObject.realTransform.Position,
                        Scale = new Vector2(this.transform.Scale.X * parentObject.realTransform.Scale.X, this.transform.Scale.Y * parentObject.realTransform.Scale.Y),
                        Rotation = this.transform.Rotation + parentObject.realTransform.Rotation
                    };
                }
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (!isActive) return;
            for (int i = 0; i < components.Count; i++)
            {
                components[i].Draw(spriteBatch);
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            if (!isActive) return;
            for (int i = 0; i < components.Count; i++)
            {
                components[i].Update(gameTime);
            }
        }

        public void SetActive(bool isActive)
        {
            this.isActive = isActive;
            RenderManager.SetChanged(true);
        }

        public void AddComponent(Component component)
        {
            components.Add(component);
            component.parentObject = this;
            RenderManager.SetChanged(true);
        }

        public void RemoveComponent(Component component)
        {
            components.Remove(component);
            component.parentObject = null;
            RenderManager.SetChanged(true);
        }

        public void AttachToParent(GameObject gameObject)
        {
            gameObject.AttachChild(this);
            RenderManager.SetChanged(true);
        }

        public void AttachChild(GameObject gameObject)
        {
            // Converts the child's world values into values local to this parent, the inverse of
            // realTransform, so the child does not jump: world (110,50) under a parent at (100,50)
            // becomes local (10,0).
            gameObject.transform.Position = gameObject.transform.Position - this.realTransform.Position;
            gameObject.transform.Scale = new Vector2(gameObject.transform.Scale.X / this.realTransform.Scale.X, gameObject.transform.Scale.Y / this.realTransform.Scale.Y);
            gameObject.transform.Rotation = gameObject.transform.Rotation - this.realTransform.Rotation;
            children.Add(gameObject);
            gameObject.parentObject = this;
            RenderManager.SetChanged(true);
        }

        public void DetachChild(GameObject gameObject)
        {
            if(gameObject.parentObject != this)
            {
                return;
            }

            children.Remove(gameObject);
            // Bakes the world transform in before parentObject is cleared, because realTransform
            // reads the parent link.
            gameObject.transform = gameObject.realTransform;
            gameObject.parentObject = null;
            RenderManager.SetChanged(true);
        }

        public void DetachFromParent()
        {
            parentObject.DetachChild(this);
            RenderManager.SetChanged(true);
        }

        public void AddToScene(Scene scene)
        {
            this.scene = scene;
            scene.RegisterGameObject(this);
            RenderManager.SetChanged(true);
        }

        /// <summary>
        /// Destroys children depth-first and then unregisters. Afterwards components is null, so
        /// this object must not be drawn or updated again.
        /// </summary>
        public virtual void Destroy()
        {
            if(children != null) {
                foreach (GameObject child in children)
                {
                    child.Destroy();
                }

                // Nulling children makes a second Destroy skip the recursion.
                children = null;
            }
            
            scene.UnregisterGameObject(this);
            components = null;
            RenderManager.SetChanged(true);
        }
    }
}
