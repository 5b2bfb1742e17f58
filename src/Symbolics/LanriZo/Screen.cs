/*
 * The screen size in pixels, in static fields that stay zero until assigned.
 */
namespace LanriZo
{
    public static class Screen
    {
        public static int Width;
        public static int Height;
    }
}
