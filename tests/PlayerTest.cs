using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game afresh, as a new run of the player: a new data folder, the scenes
/// registered, the game's static values back to their start, and the output kept.
/// </summary>
public abstract class PlayerTest : IDisposable
{
    protected readonly List<string> Output = new List<string>();
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected PlayerTest()
    {
        Host.Reset();
        Host.DataPath = DataDir;
        Host.Output = Output.Add;
        // No metrics server listens here unless a test starts one: a level's post fails at once.
        Environment.SetEnvironmentVariable("METRICS_URL", "http://127.0.0.1:9/api/v1/metricas/save");
        GameController.clickBackMenu = false;
        GameController.mouseCatchLearnConcluded = false;
        GameController.selectedUser = GameController.selectedGame = null;
        L1GameController.FinishLevel = false;
        HUDController.bIsPaused = false;
        ScoreManager.amountCoins = 0;
        Timer.gameTime = 0;
        typeof(UIController).GetField("activePermission", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Scenes.RegisterAll();
    }

    public void Dispose()
    {
        Host.Output = Console.WriteLine;
        if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
    }

    protected void Load(string scene = "MenuScene")
    {
        Host.LoadScene(scene);
        Host.Frame();
    }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands) Commands.Run(command);
    }

    /// <summary>From the task panel, Ana's snake level 3 played to its end with no tap; returns the time it saved.</summary>
    protected float PlayAnUntappedSnakeLevel()
    {
        Run("click UIController.ButtonCatchSnake", "click UIController.ButtonCatchSnakeLevel3", "wait 0.02", "tap tutorialEnemy", "wait 7.5");
        return PlayerPrefs.GetFloat("Players.TimeOnPhase.Ana.CatchSnake.D3.Partida1");
    }

    protected static GameObject Obj(string path) => Commands.Find(path);
    protected static bool Shown(string path) => Commands.Find(path).activeInHierarchy;
    protected static T Get<T>(string path) => Commands.Find(path).GetComponent<T>();

    protected List<string> Shows()
    {
        Output.Clear();
        Run("show");
        return Output.ToList();
    }
}
