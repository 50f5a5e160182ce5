/*
 * Boots a fresh save through the loading screen into the lobby and checks what it first shows. A
 * second run is then booted from the same save file, and the test checks that it continues with
 * the saved first-entry flag and gold rather than starting over.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void LoadingRunsIntoTheMainWindowAndASecondStartContinuesTheSave()
    {
        string save;
        using (GameRun run = new GameRun())
        {
            string loading = run.Do("wait 1", "show");
            Assert.Contains("LoadingText", loading);
            string boot = run.Do("wait 5", "show");
            Assert.Contains("[Scene] Game", boot);
            Assert.Contains("[TalkingData] OnStart", boot);
            Assert.Contains("levelText \"1\"", boot);
            Assert.Contains("goldText \"1.50k\"", boot);
            Assert.Contains("jewelText \"0\"", boot);
            Assert.Contains("GuidanceTip", boot);
            Assert.Contains("planeImage [PlaneIcon_1]", boot);
            Assert.DoesNotContain("Exception", boot);
            Assert.DoesNotContain("Error:", boot);
            save = run.SavePath;
        }
        // SavePath is read inside the first using block, while that run still exists, and is
        // handed to the second run.
        using (GameRun again = new GameRun(save))
        {
            again.Do("wait 6");
            Assert.Equal("i1", again.Saved("Key_MergePlane_FirstEnterGame"));
            Assert.Contains("goldText \"1.50k\"", again.Do("show"));
        }
    }
}
