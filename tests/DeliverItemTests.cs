/*
 * Plays the deliver-item levels, feeding animals and tools, by dragging named items onto the
 * receiver and checks scoring, coins, errors, the tutorial steps, saved progress and which items
 * each difficulty shows. Level is the scene's DeliverItemLevel instance, and Asked turns its
 * askedTag index into the name of the item to drag. StartLevel opens a level panel, clicks the
 * game button with the difficulty, and waits 3 s for the level to start.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

public class DeliverItemTests : PlayerTest
{
    static DeliverItemLevel Level => DeliverItemLevel.instance;
    static string Asked => Level.tags[Level.askedTag];

    void StartLevel(string panel, string button, int difficulty)
    {
        GameController.selectedUser = "Ana";
        Load();
        Run($"click UIController.ButtonSelectLevelPanel {panel}", $"click UIController.{button} {difficulty}", "wait 3");
    }

    [Fact]
    public void FeedingAnimalsAsksFourRequestsALevelAndTheAnimalFollowsTheAskedItem()
    {
        StartLevel("PanelSelectLevelFeedingAnimals", "ButtonFeedingAnimals", 1);
        // The first delivery, a vegetable, scores nothing, and the animal is set to the asked tag
        // about a second after it is fed.
        Run("drag Vegetable DeliverItemLevel", "wait 2.6");
        Assert.Equal(0, ScoreManager.score);
        var animal = Get<Animator>("DeliverItemLevel");
        Assert.Equal(0, animal.GetInteger("CurrentAnimal"));
        Run("wait 1");
        Assert.Equal(Level.askedTag, animal.GetInteger("CurrentAnimal"));
        // There are four requests: request n brings the score to n and the coins to 5 × n, and the
        // item is back at its starting place right after it is dropped.
        for (int request = 1; request <= 4; request++)
        {
            var item = Obj(Asked);
            var place = item.transform.position;
            Run($"drag {Asked} DeliverItemLevel");
            Assert.Equal(request, ScoreManager.score);
            Assert.Equal(5 * request, ScoreManager.amountCoins);
            Assert.Equal(place, item.transform.position);
            Run("wait 2.6");
        }
        Assert.Contains(Output, line => line.StartsWith("♪ correctAnswerAudio"));
        Assert.Equal(1, PlayerPrefs.GetInt("Players.FeedingAnimals1.Ana"));
        Assert.Equal(100, PlayerPrefs.GetInt("Players.PhaseProgress.Ana.FeedingAnimals.Level1.Partida1"));
        Assert.True(Shown("endPanel"));
    }

    [Fact]
    public void ToolsTutorialAsksEachTagInTurnThenAsksAloud()
    {
        StartLevel("PanelSelectLevelTools", "ButtonTools", 1);
        // The tools tutorial asks for Metal and then Saw, with the hand animation at steps 1 and
        // 2, and neither delivery scores.
        Assert.Equal("Metal", Asked);
        Assert.Equal(1, Get<Animator>("tutorialHands").GetInteger("Step"));
        Run("drag Metal DeliverItemLevel");
        Assert.Equal("Saw", Asked);
        Assert.Contains("♪ tutorialAudios[1]", Output);
        Run("wait 2.6");
        Assert.Equal(2, Get<Animator>("tutorialHands").GetInteger("Step"));
        Run("drag Saw DeliverItemLevel", "wait 2.6");
        Assert.Equal(0, ScoreManager.score);
        Assert.False(Shown("tutorialHands"));
        // Tags start at 1 and the audio list at 0, so an askedTag of 2 plays askedObjectAudio[1].
        Assert.Contains($"♪ askedObjectAudio[{Level.askedTag - 1}]", Output);
    }

    [Fact]
    public void AWrongDeliveryHidesTheItemCountsAnErrorAndUsesUpARequestTheLastOneEndingTheLevel()
    {
        // Coins start at 1000, so the end panel shows 1000 + 2 × 5 = 1010.
        ScoreManager.amountCoins = 1000;
        StartLevel("PanelSelectLevelFeedingAnimals", "ButtonFeedingAnimals", 1);
        Run("drag Vegetable DeliverItemLevel", "wait 3.6");
        for (int request = 1; request <= 2; request++)
        {
            Run($"drag {Asked} DeliverItemLevel", "wait 2.6");
            // Fish or Meat is chosen so that the dragged item never carries the asked tag.
            var wrong = Level.askedTag == 1 ? "Fish" : "Meat";
            Run($"drag {wrong} DeliverItemLevel");
            Assert.False(Shown(wrong));
            Assert.Contains(Output, line => line.StartsWith("♪ wrongAnswerAudio"));
        }
        Run("wait 2.6");
        Assert.Equal(2, ScoreManager.erros);
        Assert.Equal(2, ScoreManager.score);
        Assert.True(Shown("endPanel"));
        // Two right and two wrong out of four requests give a saved progress of 50.
        Assert.Equal(50, PlayerPrefs.GetInt("Players.PhaseProgress.Ana.FeedingAnimals.Level1.Partida1"));
        Assert.Equal("1010", Get<TMP_Text>("endPanelCoinText").text);
    }

    [Fact]
    public void TheDifficultyHidesTheItemsAboveItAndNoTagIsAskedTwiceInARow()
    {
        StartLevel("PanelSelectLevelFeedingAnimals", "ButtonFeedingAnimals", 1);
        Assert.False(Shown("Seed"));
        Assert.False(Shown("Milk"));
        // The difficulty is set directly and the scene reloaded, which skips the menu: difficulty
        // 2 shows Seed, and 3 also shows Milk.
        DeliverItemLevel.difficulty = 2;
        Load("BlocoA_FeedingAnimals");
        Run("wait 3");
        Assert.True(Shown("Seed"));
        Assert.False(Shown("Milk"));

        DeliverItemLevel.difficulty = 3;
        Load("BlocoA_FeedingAnimals");
        Run("wait 3", "drag Vegetable DeliverItemLevel", "wait 2.6");
        Assert.True(Shown("Milk"));
        var asked = new List<int> { Level.askedTag };
        for (int request = 1; request < 12; request++)
        {
            Run($"drag {Asked} DeliverItemLevel", "wait 2.6");
            asked.Add(Level.askedTag);
        }
        // Over twelve requests, no two asked tags in a row are equal and all of them lie between 1
        // and 4.
        for (int i = 1; i < asked.Count; i++) Assert.NotEqual(asked[i - 1], asked[i]);
        Assert.All(asked, tag => Assert.InRange(tag, 1, 4));
    }
}
