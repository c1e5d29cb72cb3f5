/*
 * Checks the start-up timing. At 0.9 s the camera is off and the homepage animation shows. By 1.1
 * s ARCamera is on and MainWin has replaced the homepage.
 */
using Xunit;

namespace Tests
{
    public class EngineTests
    {
        [Fact]
        public void MainStartsAndItsCoroutineWaitsASecondOfFrames()
        {
            string output = Play.Run("wait 0.9\ntree ARCamera\ntree UI\nwait 0.2\ntree ARCamera\ntree UI", "none");

            string[] camera = Play.Outputs(output, "tree ARCamera");
            string[] windows = Play.Outputs(output, "tree UI");
            Assert.StartsWith("ARCamera -", camera[0]);
            Assert.StartsWith("UI +\n  HomepageAnimationWin +", windows[0]);
            Assert.StartsWith("ARCamera +", camera[1]);
            Assert.StartsWith("UI +\n  MainWin + MainEvent", windows[1]);
            Assert.DoesNotContain("HomepageAnimationWin", windows[1]);
        }
    }
}
