/*
 * The three kinds of button: one sprite, several sprites, or text.
 */
namespace LanriZo
{
    public enum ButtonType
    {
        singleSprite,
        multiSprite,
        text
    }
}
