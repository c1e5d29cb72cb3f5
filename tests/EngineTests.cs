using Xunit;

namespace Tests
{
    public class EngineTests
    {
        [Fact]
        public void MainStartsAndItsCoroutineWaitsASecondOfFrames()
        {
            string output = Play.Run("wait 0.9\ntree ARCamera\ntree UI\nwait 0.2\ntree ARCamera\ntree UI", "none");

            string early = Play.After(output, "wait 0.9");
            Assert.StartsWith("ARCamera -", Play.Line(early, "ARCamera"));
            Assert.Contains("HomepageAnimationWin +", early.Substring(0, early.IndexOf("> wait 0.2")));
            string late = Play.After(output, "wait 0.2");
            Assert.StartsWith("ARCamera +", Play.Line(late, "ARCamera"));
            Assert.Contains("MainWin + MainEvent", late);
            Assert.DoesNotContain("HomepageAnimationWin", late);
        }
    }
}
