/*
 * Plays the drop-on-box game and the shared level HUD: it drags items into boxes and checks
 * scores, errors, coins, progress, the help shown after errors, pausing, the menu and quit
 * buttons, the end panel and the easing progress bar. StartLevel goes through the menu to
 * boots-and-shovels at the given difficulty. The drag, wait and click steps then move the scene
 * forward.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DropOnBoxTests : PlayerTest
{
    void StartLevel(int difficulty)
    {
        GameController.selectedUser = "Ana";
        Load();
        Run("click UIController.ButtonSelectLevelPanel PanelSelectLevelBAS", $"click UIController.ButtonBootsAndShovels {difficulty}", "wait 3");
    }

    [Fact]
    public void ALevelScoresRightDropsAndEndsWithTheEndPanel()
    {
        StartLevel(2);
        // The drops on panel 0 score nothing, and panel 1 shows about 4 s after the last of them.
        Run("drag Item1_0 Box1", "wait 3", "drag Item2_0 Box2", "wait 4");
        Assert.Equal(0, ScoreManager.score);
        Assert.True(Shown("levels[1]/panel1"));

        Run("drag Item1_0 Box1", "wait 1");
        Assert.Equal(1, ScoreManager.score);
        Assert.Equal(5, ScoreManager.amountCoins);
        Assert.Equal("5", Get<TMP_Text>("coinUIText").text);
        // At difficulty 2 one right drop fills a quarter of the bar, so the level holds four
        // points.
        Assert.Equal(0.25f, Get<L1ProgressBar>("progressBar").slider.value, 2);
        // A wrong drop plays the correction for item 1 and counts one error, and panel 2 comes 3.5
        // s later.
        Run("drag Item2_0 Box1", "wait 0.5");
        Assert.Contains("♪ answerCorrectionItem1", Output);
        Assert.Equal(1, ScoreManager.erros);
        Run("wait 3.5");
        Assert.True(Shown("levels[1]/panel2"));
        Assert.Equal(1, ScoreManager.score);

        Run("drag Item1_0 Box1", "drag Item2_0 Box2", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Players.BootsAndShovels2.Ana"));
        // Three points out of four are saved as 75, and three points at five coins each give the
        // 15 on the end panel, which opens 4.5 s after the last drop.
        Assert.Equal(75, PlayerPrefs.GetInt("Players.PhaseProgress.Ana.BootsAndShovels.Level2.Partida1"));
        Assert.False(Shown("endPanel"));
        Run("wait 4.5");
        Assert.True(Shown("endPanel"));
        Assert.Equal("2", Get<TMP_Text>("textLevel").text);
        Assert.Equal("15", Get<TMP_Text>("endPanelCoinText").text);
    }

    [Fact]
    public void OnPanelZeroARightDropEarnsNothingAndAWrongOneGoesToItsBoxAtOnce()
    {
        StartLevel(3);
        Assert.Equal(8, ScoreManager.maxScore);
        // At difficulty 3 a wrong drop on panel 0 counts an error and shows the hand hint, with no
        // correction audio. Within 2 s the item is no longer under panel 0.
        Run("drag Item2_0 Box1", "wait 0.1");
        Assert.Equal(1, ScoreManager.erros);
        Assert.True(Shown("Item2_0/Mao"));
        Assert.DoesNotContain("♪ answerCorrectionItem1", Output);
        Run("wait 2");
        Assert.False(Obj("levels[2]/panel0").transform.Find("Item2_0"));
        Run("drag Item1_0 Box1", "wait 0.1");
        Assert.Equal(0, ScoreManager.score);
        Assert.DoesNotContain("♪ itens1IguaisAudioSource[0]", Output);
    }

    [Fact]
    public void AfterThreeErrorsTheBlocksShowWhileAnItemIsDragged()
    {
        StartLevel(1);
        Assert.False(Shown("Box2"));
        // The Host pointer and button are driven by hand for one frame at a time, so the blocks
        // show only while the item is held.
        for (int i = 0; i < 3; i++) ScoreManager.registerError();
        Host.Pointer = Obj("Item1_0").transform.position;
        Host.MouseButton = true;
        Host.Frame();
        // activeSelf is read because Box2 itself stays hidden at difficulty 1, so its children are
        // never active in the hierarchy.
        Assert.True(Obj("Box2/blocks[0]").activeSelf);
        Host.MouseButton = false;
        Host.Frame();
        Assert.False(Obj("Box2/blocks[0]").activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheHudResumeAndBackToTheMenu()
    {
        StartLevel(1);
        Run("click HUDController.pauseGame");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("pauseMenuPanel"));
        Assert.False(Shown("objectsToHide[0]"));
        // With a time scale of 0, Time.time stays the same over a one-second wait.
        float time = Time.time;
        Run("wait 1");
        Assert.Equal(time, Time.time);
        Run("click HUDController.resumeGame");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("objectsToHide[0]"));
        Run("click HUDController.backToMainMenu", "wait 0.1");
        Assert.Equal("MenuScene", Host.SceneName);
        Assert.True(Shown("panelSelectTask"));
        Assert.Equal(0, Timer.gameTime);
        // Exit does not quit from the menu scene, but it does quit from a level scene.
        Run("click HUDController.exitGame");
        Assert.False(Host.QuitRequested);
        Load("BlocoA_Flowers2");
        Run("click HUDController.exitGame");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TheEndPanelHighlightsContinueAfterItsClipAndGoesBackToTheTasks()
    {
        Load("BlocoA_Animals2");
        Run("click endPanel.SetActive true", "wait 1");
        // The continue highlight is still off after 1 s and on after 2.1 s.
        Assert.False(Get<Animator>("endPanel").GetBool("highlight"));
        Run("wait 1.1");
        Assert.True(Get<Animator>("endPanel").GetBool("highlight"));
        Assert.Contains("♪ AudioBackToMenu", Output);
        Run("click EndGamePanel.BackToMainMenu", "wait 0.1");
        Assert.True(Shown("panelSelectTask"));
    }

    [Fact]
    public void TheProgressBarEasesTowardWhatIsSetAndAdded()
    {
        Load("BlocoA_Flowers2");
        // The bar takes percentages: 40 eases the fill to 0.4 within 3 s, and adding 20 brings it
        // to 0.6.
        Run("click ProgressBar.SetProgress 40", "wait 3");
        Assert.Equal(0.4f, Get<Image>("fill").fillAmount, 2);
        Run("click ProgressBar.AddProgress 20", "wait 3");
        Assert.Equal(0.6f, Get<Image>("fill").fillAmount, 2);
    }
}
