using System.Linq;
using Xunit;

public class MenuTests : PlayerTest
{
    [Fact]
    public void ButtonBeginShowsTheSecondTitlePanel()
    {
        Load();
        Assert.Contains("== MenuScene", Output);
        Run("click UIController.ButtonBegin");
        var screen = Shows();
        Assert.Contains("panelStart2", screen);
        Assert.DoesNotContain("panelStart", screen);
    }
}
