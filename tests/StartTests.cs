/*
 * Checks that a fresh scene after half a second shows the first start dialog with its OK button.
 */
using Xunit;

public class StartTests : ViewerTest
{
    [Fact]
    public void SceneStartsWithTheFirstStartDialog()
    {
        Run("wait 0.5", "show StartDialog");

        Assert.True(Shown("StartDialog1"));
        Assert.False(Shown("StartDialog2"));
        Assert.Contains("OKButton1", screen.ToString());
        Assert.Contains("系外惑星ビューアへようこそ", TextOf("Text"));
    }
}
