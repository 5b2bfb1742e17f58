/*
 * Holds the current frame's TouchCollection, stored through GetTouches, and exposes its count and
 * its entries by index; Button reads only entry 0.
 */
using Microsoft.Xna.Framework.Input.Touch;

namespace LanriZo
{
    public static class Touch
    {
        public static TouchCollection Collection { get; private set; }

        public static void GetTouches(TouchCollection touches)
        {
            Collection = touches;
        }

        public static int Count
        {
            get { return Collection.Count; }
        }

        public static TouchLocation GetTouch(int index)
        {
            return Collection[index];
        }
    }
}
