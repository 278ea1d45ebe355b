/*
 * Plays the sorting levels of one block through scripted commands, one difficulty per test. Each
 * test picks Ana, opens the menu, chooses a task panel, a level button and a difficulty, and waits
 * for the scene. It then drags items onto boxes and moves time forward with waits. Assertions
 * follow the hint hands, score, coins, the ♪ output lines, the star sprites and the concluded flag
 * saved in PlayerPrefs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class L1Tests : PlayerTest
{
    /// <summary>
    /// The player is set before Load so the menu opens with a user. The three commands must run in
    /// this order: the task panel, then the level button with the difficulty as its argument, then
    /// the load of the named scene.
    /// </summary>
    void StartLevel(string panel, string button, string scene, int difficulty)
    {
        GameController.selectedUser = "Ana";
        Load();
        Run($"click UIController.ButtonSelectLevelPanel {panel}", $"click UIController.{button} {difficulty}", $"load {scene}");
    }

    /// <summary>
    /// Returns the sprite name of the i-th finish-panel star, so star checks compare "starFull" or
    /// "starEmpty" by name.
    /// </summary>
    static string Star(int i) => Get<Image>($"stars[{i}]").sprite.name;

    [Fact]
    public void DifficultyOneSortsTheItem2ItemsAndEndsWithCoinsAndStars()
    {
        StartLevel("PanelSelectLevelBAS", "ButtonBootsAndShovels", "BlocoA_BootsAndShovels", 1);
        // The hand on Item2 is still hidden at 0.1 s and shown by 1.6 s.
        Run("wait 0.1");
        Assert.False(Shown("Item2/Mao"));
        Run("wait 1.5");
        Assert.True(Shown("Item2/Mao"));
        // Placing the hinted Item2 ends the tutorial. The game UI shows by 1.7 s, BoxItem1 stays
        // hidden and the score stays 0, so the tutorial drag earns nothing.
        Run("drag Item2 BoxItem2", "wait 1.7");
        Assert.True(Shown("panelGameUI"));
        Assert.False(Shown("BoxItem1"));
        Assert.Equal(0, ScoreManager.score);

        // Three correct drags give a score of 3 and 15 coins, which is five coins for each.
        Run("drag Item2_0 BoxItem2", "drag Item2_1 BoxItem2", "drag Item2_2 BoxItem2");
        Assert.Equal(3, ScoreManager.score);
        Assert.Equal(15, ScoreManager.amountCoins);
        Assert.Contains(Output, line => line.StartsWith("♪ itens2IguaisAudioSource"));
        Assert.True(Shown("Itens1Moveis"));
        // An Item1 dropped in BoxItem2 plays answerCorrectionItem1. Its hand appears 1.6 s later,
        // its Animator is enabled and it sits at (-2, 4, 0).
        Run("drag Item1_0 BoxItem2");
        Assert.Contains("♪ answerCorrectionItem1", Output);
        Assert.False(Shown("Item1_0/Mao"));
        Run("wait 1.6");
        Assert.True(Shown("Item1_0/Mao"));
        Assert.True(Get<Animator>("Item1_0").enabled);
        Assert.Equal(new Vector3(-2, 4, 0), Obj("Item1_0").transform.position);

        // The last three drags end the level. The finish panel is still hidden at 2.9 s and shown
        // by 3.1 s, and all three stars stay full despite the wrong drag above.
        Run("drag Item2_3 BoxItem2", "drag Item2_4 BoxItem2", "drag Item2_5 BoxItem2", "wait 2.9");
        Assert.False(Shown("panelFinishLevel"));
        Run("wait 0.2");
        Assert.True(Shown("panelFinishLevel"));
        Assert.Equal("30", Get<TMP_Text>("txtFinishPanelScore").text);
        Assert.Equal(new[] { "starFull", "starFull", "starFull" }, new[] { Star(0), Star(1), Star(2) });
        // 1.6 s after the panel opens, continueButton plays and the level is saved as concluded
        // for Ana.
        Run("wait 1.6");
        Assert.Contains("♪ continueButton", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("Players.BootsAndShovels1.Ana"));
    }

    [Fact]
    public void DifficultyTwoHintsItem2ThenItem1AndDistractorsSlideOut()
    {
        // At difficulty 2 the hints come one at a time: Item2's hand shows first, and Item1's hand
        // shows only after Item2 is placed.
        StartLevel("PanelSelectLevelFlowers", "ButtonFlowers", "BlocoA_Flowers", 2);
        Run("wait 1.7");
        Assert.True(Shown("Item2/Mao"));
        Assert.False(Shown("Item1/Mao"));
        Run("drag Item2 BoxItem2", "wait 0.2");
        Assert.True(Shown("Item1/Mao"));
        // After both tutorial drags the game UI is still hidden at 1 s and shown by 3.2 s,
        // together with the ItemsD2 group.
        Run("drag Item1 BoxItem1", "wait 1");
        Assert.False(Shown("panelGameUI"));
        Run("wait 2.2");
        Assert.True(Shown("panelGameUI"));
        Assert.True(Shown("ItemsD2"));

        // Dragging the distractor plays item1DiffAudio1. Within 5 s it is no longer a child of
        // ItemsD2, and the error count stays 0.
        Run("drag Item1Diff BoxItem1");
        Assert.Contains("♪ item1DiffAudio1", Output);
        Run("wait 5");
        Assert.False(Obj("ItemsD2").transform.Find("Item1Diff"));
        Assert.Equal(0, ScoreManager.erros);

        // A wrong drag corrected 1.6 s later leaves the score at 0, so the corrected item scores
        // nothing.
        Run("drag Item1_0 BoxItem2", "wait 1.6", "drag Item1_0 BoxItem1");
        Assert.Equal(0, ScoreManager.score);
        // Five more drags finish the level. With the one wrong drag, the third star here is empty.
        Run("drag Item1_1 BoxItem1", "drag Item1_2 BoxItem1", "drag Item2_0 BoxItem2", "drag Item2_1 BoxItem2", "drag Item2_2 BoxItem2", "wait 3.1");
        Assert.True(Shown("panelFinishLevel"));
        Assert.Equal(new[] { "starFull", "starFull", "starEmpty" }, new[] { Star(0), Star(1), Star(2) });
    }

    [Fact]
    public void DifficultyThreeEndsWhenNoTargetIsLeft()
    {
        // Uses the same tutorial timing as difficulty 2. FinishLevel turns true as soon as the
        // sixth target is placed, while Item2Diff is still shown, and the finish panel follows
        // within 3.1 s.
        StartLevel("PanelSelectLevelAnimals", "ButtonAnimals", "BlocoA_Animals", 3);
        Run("wait 1.7", "drag Item2 BoxItem2", "wait 0.2", "drag Item1 BoxItem1", "wait 3.2");
        Assert.True(Shown("ItemsD3"));
        Run("drag Item1_0 BoxItem1", "drag Item1_1 BoxItem1", "drag Item1_2 BoxItem1", "drag Item2_0 BoxItem2", "drag Item2_1 BoxItem2", "drag Item2_2 BoxItem2");
        Assert.True(L1GameController.FinishLevel);
        Assert.True(Shown("Item2Diff"));
        Run("wait 3.1");
        Assert.True(Shown("panelFinishLevel"));
    }

    [Fact]
    public void APausedGameDoesNotEndUntilResumedAndTheMenuTicksThePhase()
    {
        // Pauses after one scored drag. After 3.5 s the pause menu shows, the finish panel does
        // not, and no concluded flag has been saved.
        StartLevel("PanelSelectLevelFlowers", "ButtonFlowers", "BlocoA_Flowers", 2);
        Run("wait 1.7", "drag Item2 BoxItem2", "wait 0.2", "drag Item1 BoxItem1", "wait 3.2", "drag Item1_0 BoxItem1",
            "click L1UIController.ButtonPauseGame panelGameUI", "wait 3.5");
        Assert.True(Shown("panelPauseMenu"));
        Assert.False(Shown("panelFinishLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Players.Flowers2.Ana"));
        Run("click L1UIController.ButtonResumeGame");
        Assert.True(Shown("panelGameUI"));
        // With Item2_2 still unplaced the level does not end. The last drag brings the panel
        // within 3.1 s, with three full stars because there were no wrong drags.
        Run("drag Item1_1 BoxItem1", "drag Item1_2 BoxItem1", "drag Item2_0 BoxItem2", "drag Item2_1 BoxItem2", "wait 3.5");
        Assert.False(Shown("panelFinishLevel"));
        Run("drag Item2_2 BoxItem2", "wait 3.1");
        Assert.True(Shown("panelFinishLevel"));
        Assert.Equal(new[] { "starFull", "starFull", "starFull" }, new[] { Star(0), Star(1), Star(2) });

        // Main menu from the finish panel returns to the task panel and shows animationFlowers.
        // After 1 s flowersImage replaces the animation, and FinishLevel is back to false.
        Run("wait 1.6", "click L1UIController.ButtonMainMenu", "wait 0.1");
        Assert.True(Shown("panelSelectTask"));
        Assert.True(Shown("animationFlowers"));
        Assert.False(Shown("bootsAndShovelsImage"));
        Run("wait 1");
        Assert.True(Shown("flowersImage"));
        Assert.False(Shown("animationFlowers"));
        Assert.False(L1GameController.FinishLevel);
    }
}
