/*
 * Checks the scene saved right after the first frame, which should hold one menu image and four
 * buttons, and checks that prefs.dat was written to the files folder.
 */
using System.IO;
using System.Linq;
using LanriZo;
using Xunit;

namespace Symbolics.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsToTheMainMenuAndWritesPrefs()
        {
            var objects = Device.SceneAtStart.gameObjects;

            Assert.Single(objects.OfType<MenuImage>());
            Assert.Equal(4, objects.OfType<Button>().Count());
            Assert.True(File.Exists(Path.Combine(Device.FilesDir, "prefs.dat")));
        }
    }
}
