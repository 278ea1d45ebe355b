/*
 * Plays the three catch games (mouse, snake and chicken) through the menu with scripted clicks,
 * taps and waits, then checks score, coins, saved progress, spawn timing, the tutorial and test
 * rounds, pausing, the drag-and-snap circle and the spawner's RandomExcept. Each test starts a
 * level with StartLevel, which picks the user and loads the menu, or loads a game scene directly,
 * and then reads the shown objects and the static score fields. Target stands for the one enemy
 * slot that is on screen at that moment.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class CatchTests : PlayerTest
{
    /// <summary>
    /// Single throws unless exactly one of the three enemy slots is shown, so each read also checks
    /// that only one target is up at a time.
    /// </summary>
    static string Target => new[] { "enemies[0]", "enemies[1]", "enemies[2]" }.Single(Shown);

    void StartLevel(string game, int level)
    {
        GameController.selectedUser = "Ana";
        Load();
        // The button names are built from the arguments, so StartLevel("Mouse", 2) clicks
        // ButtonCatchMouse and then ButtonCatchMouseLevel2.
        Run($"click UIController.ButtonCatch{game}", $"click UIController.ButtonCatch{game}Level{level}", "wait 0.02");
    }

    [Fact]
    public void ALevelScoresEachTappedTargetAndEndsAfterSpawnMax()
    {
        StartLevel("Mouse", 2);
        // The progress bar stays hidden until the tutorial enemy is caught and has left the screen
        // 2.2 s later.
        Assert.False(Shown("l1ProgressBar"));
        Run("tap tutorialEnemy");
        Assert.True(Shown("tutorialEnemy/spriteCage"));
        Assert.Contains("♪ finishTutorialB1Audio", Output);
        Run("wait 2.2");
        Assert.False(Shown("tutorialEnemy"));
        Assert.True(Shown("l1ProgressBar"));
        // Three targets make up this level. Each tap adds one point, and the next target is read
        // only after the speech image has cleared and another half second has passed.
        for (int target = 1; target <= 3; target++)
        {
            var enemy = Target;
            Run($"tap {enemy}");
            Assert.Equal(target, ScoreManager.score);
            Assert.True(Shown(enemy + "/spriteCage"));
            Assert.True(Shown("speechGameImage"));
            Run("wait 3.1");
            Assert.False(Shown("speechGameImage"));
            Run("wait 0.5");
        }
        // Three catches give 15 coins, and 100 is the progress saved for catching three out of
        // three.
        Assert.Equal(15, ScoreManager.amountCoins);
        Assert.Equal(1, PlayerPrefs.GetInt("Players.CatchMouse2.Ana"));
        Assert.Equal(100, PlayerPrefs.GetInt("Players.PhaseProgress.Ana.CatchMouse.Level2.Partida1"));
        Assert.True(Shown("finishGamePanel"));
        Assert.Equal("2", Get<TMP_Text>("textLevel").text);
        Assert.Equal("15", Get<TMP_Text>("endPanelCoinText").text);
        Assert.True(GameController.mouseCatchLearnConcluded);
    }

    [Fact]
    public void TargetsComeEveryGapOfTheLevelAndAnUntappedLevelStillEnds()
    {
        StartLevel("Mouse", 3);
        // Leaves the mouse level through the pause menu and starts snake level 3, so the timing
        // and the saved keys below belong to the snake level.
        Run("tap tutorialEnemy", "wait 3", "click UIController.ButtonPause", "click UIController.ButtonBackToMenuScene", "wait 0.1",
            "click UIController.ButtonCatchSnake", "click UIController.ButtonCatchSnakeLevel3", "wait 0.02", "tap tutorialEnemy", "wait 2.2");
        var first = Target;
        // The target is unchanged after 1.5 s and replaced by 1.7 s, which places the level-3 gap
        // between the two.
        Run("wait 1.5");
        Assert.Equal(first, Target);
        Run("wait 0.2");
        Assert.NotEqual(first, Target);
        Run("wait 3.4");
        Assert.True(Shown("finishGamePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Players.PhaseProgress.Ana.CatchSnake.Level3.Partida1"));
        // The waits since the snake level was picked add up to 0.02 + 2.2 + 1.5 + 0.2 + 3.4 = 7.32
        // s, which lies inside the range asserted.
        Assert.InRange(PlayerPrefs.GetFloat("Players.TimeOnPhase.Ana.CatchSnake.D3.Partida1"), 7f, 7.4f);
    }

    [Fact]
    public void TheTestRoundAsksForATargetBesideADistractor()
    {
        StartLevel("Chicken", 4);
        // Chicken level 4 opens with a test round in place of the tutorial enemy. Tapping the
        // second test enemy does not end that round, and tapping the first one hides both.
        Assert.False(Shown("tutorialEnemy"));
        Run("wait 6.1", "tap TuturialTestEnemy2", "wait 2.2");
        Assert.DoesNotContain("♪ finishTutorialB1Audio", Output);
        Run("tap TuturialTestEnemy1", "wait 2.2");
        Assert.False(Shown("TuturialTestEnemy1"));
        Assert.False(Shown("TuturialTestEnemy2"));
        var shown = new[] { "enemies[0]", "enemies[1]", "enemies[2]" }.Where(Shown).ToArray();
        Assert.Equal(2, shown.Length);
        // Of the two enemies shown, only the target carries MouseSpawner.targetTag. At first only
        // the target shows its command child, and the distractor shows its Mouse child 2 s later.
        var target = shown.Single(e => Obj(e).tag == MouseSpawner.targetTag);
        var distractor = shown.Single(e => e != target);
        Assert.True(Shown(target + "/commandAudio"));
        Assert.False(Shown(target + "/Mouse"));
        Run("wait 2");
        Assert.True(Shown(distractor + "/Mouse"));

        // A wrong tap counts an error, and 1.6 s later the correction plays and the target is
        // caged without scoring.
        Run($"tap {distractor}");
        Assert.Equal(1, ScoreManager.erros);
        Assert.Contains("♪ wrongAnswer", Output);
        Run("wait 1.6");
        Assert.Contains("♪ correctionAudio", Output);
        Assert.True(Shown(target + "/spriteCage"));
        Assert.Equal(0, ScoreManager.score);

        Run("wait 3.6", "wait 2");
        target = new[] { "enemies[0]", "enemies[1]", "enemies[2]" }.Single(e => Shown(e) && Obj(e).tag == MouseSpawner.targetTag);
        Run($"tap {target}");
        Assert.Equal(1, ScoreManager.score);
        Run("wait 3.6", "wait 2");
        target = new[] { "enemies[0]", "enemies[1]", "enemies[2]" }.Single(e => Shown(e) && Obj(e).tag == MouseSpawner.targetTag);
        Run($"tap {target}", "wait 3.6");
        Assert.True(Shown("finishGamePanel"));
        // Two of the three rounds were scored: 2 × 100 / 3 is 66 once the fraction is dropped.
        Assert.Equal(66, PlayerPrefs.GetInt("Players.PhaseProgress.Ana.CatchChicken.Level4.Partida1"));
    }

    [Fact]
    public void PauseStopsTheSpawningAndTheBackButtonShowsTheNewProgressWithTheTick()
    {
        StartLevel("Mouse", 3);
        Run("tap tutorialEnemy", "wait 2.2", "click UIController.ButtonPause");
        var target = Target;
        Assert.True(Shown("panelPauseMenu"));
        Assert.False(Shown("panelGame"));
        // While the game is paused, 3 s pass without the target changing, and a new target comes
        // within 0.1 s of resuming.
        Run("wait 3");
        Assert.Equal(target, Target);
        Run("click UIController.ButtonResume", "wait 0.1");
        Assert.NotEqual(target, Target);
        Assert.True(Shown("panelGame"));
        Run("wait 3.4");
        Assert.True(Shown("finishGamePanel"));

        Run("click UIController.ButtonBackToMenuScene", "wait 0.1");
        Assert.True(Shown("panelSelectTask"));
        // Back in the menu, the level's progress bar reads 0.25, and after 1 s the catch-mouse
        // animation gives way to its image.
        Assert.Equal(0.25f, Get<L1ProgressBar>("taskCompletedFill[5]").slider.value);
        Assert.True(Shown("animationCatchMouse"));
        Run("wait 1");
        Assert.True(Shown("catchMouseImage"));
        Assert.False(Shown("animationCatchMouse"));
        Assert.False(GameController.mouseCatchLearnConcluded);
    }

    [Fact]
    public void DraggingTheCircleOntoItsTargetSnapsItThere()
    {
        Load("BlocoB_MouseGame");
        // The drop point 6.6,4.2 is close to the circle's target, and the circle ends up exactly
        // on 7,4,0.
        Run("drag DropTrigger 6.6,4.2", "wait 0.1");
        Assert.True(Object.FindObjectOfType<GameController>().circleHit);
        Assert.Contains("hit", Output);
        Assert.Equal(new Vector3(7, 4, 0), Obj("DropTrigger").transform.position);
    }

    [Fact]
    public void RandomExceptNeverGivesTheExceptionAndATapIsLatchedUntilReleased()
    {
        Load("BlocoB_MouseGame");
        var spawner = Object.FindObjectOfType<MouseSpawner>();
        // Fifty draws each: RandomExcept(0, 3, 2) gives only 0 or 1, and RandomExcept(0, 2, 1)
        // gives only 0.
        Assert.All(Enumerable.Range(0, 50).Select(_ => spawner.RandomExcept(0, 3, 2)), i => Assert.InRange(i, 0, 1));
        Assert.All(Enumerable.Range(0, 50).Select(_ => spawner.RandomExcept(0, 2, 1)), i => Assert.Equal(0, i));
        Assert.Equal(0, spawner.RandomExcept(0, 1, 0));

        GameController.selectedLevel = 1;
        Load("BlocoB_MouseGame");
        Run("tap tutorialEnemy", "wait 2.2");
        // While tapControl is set, a tap on the target scores nothing. Once it is cleared, two
        // taps in a row still score only once.
        Object.FindObjectOfType<GameController>().tapControl = true;
        Run($"tap {Target}");
        Assert.Equal(0, ScoreManager.score);
        Object.FindObjectOfType<GameController>().tapControl = false;
        Run($"tap {Target}", $"tap {Target}");
        Assert.Equal(1, ScoreManager.score);
    }
}
