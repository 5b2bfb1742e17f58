// Stand-in for MonoGame's Android activity (Microsoft.Xna.Framework.AndroidGameActivity), which DesktopGL lacks.
namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity { }
}
