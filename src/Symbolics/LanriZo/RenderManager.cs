/*
 * Holds one global flag that objects set whenever something drawn may have changed.
 */
namespace LanriZo
{
    public static class RenderManager
    {
        public static bool SceneChanged { get; private set; }

        public static void SetChanged(bool isChanged)
        {
            SceneChanged = isChanged;
        }
    }
}
