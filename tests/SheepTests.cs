/*
 * Plays the sheep-pairing level. Each test starts a difficulty, presses the two tutorial sheep,
 * then presses sheep by their world position. Kind finds sheep by tag, and At formats a position
 * as "x,y" for the press command.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class SheepTests : PlayerTest
{
    /// <summary>
    /// The invariant culture keeps "." as the decimal mark, so the comma stays the x/y separator
    /// whatever the machine's locale.
    /// </summary>
    static string At(GameObject go) => string.Format(CultureInfo.InvariantCulture, "{0},{1}", go.transform.position.x, go.transform.position.y);
    static GameObject[] Kind(string tag) => GameObject.FindGameObjectsWithTag(tag);

    void StartLevel(int difficulty)
    {
        GameController.selectedUser = "Ana";
        Load();
        // The tutorial pair leaves the score at 0.
        Run("click UIController.ButtonSelectLevelPanel PanelSelectLevelSheeps", $"click UIController.ButtonSheeps {difficulty}", "wait 5",
            "press tutorialSheep[0]", "press tutorialSheep[1]");
        Assert.Equal(0, ScoreManager.score);
        Run("wait 3");
    }

    [Fact]
    public void ALevelPairsSheepOfOneKindUntilNoneAreLeft()
    {
        StartLevel(1);
        var sheep = Kind("Sheep1");
        Assert.Equal(8, sheep.Length);
        // Every two Sheep1 are at least 1.75 units apart, so pressing one position reaches one
        // sheep.
        Assert.All(sheep, a => Assert.All(sheep.Where(b => b != a), b => Assert.True(Vector2.Distance(a.transform.position, b.transform.position) >= 1.75f)));
        // Four pairs give a score of 4 and 20 coins, five for each pair.
        for (int i = 0; i < 8; i += 2) Run($"press {At(sheep[i])}", $"press {At(sheep[i + 1])}");
        Assert.Equal(4, ScoreManager.score);
        Assert.Equal(20, ScoreManager.amountCoins);
        Assert.Contains(Output, line => line.StartsWith("♪ ovelhasIguais"));
        Run("wait 0.2");
        Assert.Equal(1, PlayerPrefs.GetInt("Players.Sheeps1.Ana"));
        Assert.Equal(100, PlayerPrefs.GetInt("Players.PhaseProgress.Ana.Sheeps.Level1.Partida1"));
        Run("wait 5");
        Assert.True(Shown("endPanel"));
        Run("click EndGamePanel.BackToMainMenu", "wait 2");
        // The snake level played afterwards saves 7 to 7.4 s, so the sheep level's time is not
        // added to it.
        Assert.InRange(PlayAnUntappedSnakeLevel(), 7f, 7.4f);
    }

    [Fact]
    public void AWrongPairCountsAnErrorAndHighlightsAPairThatThenEarnsNothing()
    {
        StartLevel(3);
        Assert.Equal(6, Kind("Sheep3").Length);
        var first = Kind("Sheep1")[0];
        // Pressing the same sheep twice clears the selection.
        Run($"press {At(first)}", $"press {At(first)}");
        Assert.Null(SheepLevel.selectedSheep);
        Assert.False(first.GetComponent<Sheep>().bSelected);

        // A mixed pair counts one error. After 2.6 s two Sheep1 are highlighted, including the one
        // pressed, and pairing them leaves the score at 0.
        Run($"press {At(first)}", $"press {At(Kind("Sheep2")[0])}");
        Assert.Equal(1, ScoreManager.erros);
        Assert.Contains("♪ ovelhasDiferentes", Output);
        Run("wait 2.6");
        Assert.Contains("♪ destaqueOvelhas", Output);
        var highlighted = Kind("Sheep1").Where(s => s.GetComponent<Sheep>().bSelected).ToArray();
        Assert.Equal(2, highlighted.Length);
        Assert.Contains(first, highlighted);
        Run("wait 1.5");
        Run($"press {At(highlighted[0])}", $"press {At(highlighted[1])}", "wait 0.2");
        Assert.Equal(0, ScoreManager.score);
        Assert.Equal(16, Kind("Sheep1").Length + Kind("Sheep2").Length + Kind("Sheep3").Length);

        first = Kind("Sheep1")[0];
        // After another wrong pair, pressing the first sheep again still ends with two Sheep1
        // highlighted.
        Run($"press {At(first)}", $"press {At(Kind("Sheep2")[0])}", "wait 0.5", $"press {At(first)}", "wait 2.1");
        Assert.Equal(2, Kind("Sheep1").Count(s => s.GetComponent<Sheep>().bSelected));
    }
}
