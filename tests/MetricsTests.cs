/*
 * Checks that a finished level posts its results to the address in METRICS_URL, and that the level
 * still ends when nothing listens there. PlaySortingLevelOne plays Flowers at difficulty 1,
 * including a drag to the wrong box, and a MetricsServer on a free loopback port collects what is
 * posted.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class MetricsTests : PlayerTest
{
    void PlaySortingLevelOne()
    {
        GameController.selectedUser = "Ana";
        Load();
        Run("click UIController.ButtonSelectLevelPanel PanelSelectLevelFlowers", "click UIController.ButtonFlowers 1", "wait 3",
            "drag Item1_0 Box1", "drag Item1_1 Box1", "wait 3",
            "drag Item1_0 Box1", "drag Item1_1 Box2", "drag Item1_1 Box1", "wait 0.1",
            "drag Item1_0 Box1", "drag Item1_1 Box1", "wait 0.1");
    }

    [Fact]
    public void ALevelsEndPostsItsResultsToTheMetricsServer()
    {
        // Binding to port 0 lets the system pick a free port. The listener reads the port and
        // stops, so the server can take it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        using var server = new MetricsServer($"http://127.0.0.1:{port}/") { Output = _ => { } };
        // This replaces the base class's unreachable address for this test only.
        Environment.SetEnvironmentVariable("METRICS_URL", $"http://127.0.0.1:{port}/api/v1/metricas/save");

        PlaySortingLevelOne();
        var record = Assert.Single(server.Records);
        Assert.Equal(2, (int)record["jogoId"]);
        Assert.Equal(1, (int)record["dificuldadeFase"]);
        Assert.Equal(4, (int)record["numeroAcertos"]);
        Assert.Equal(0, (int)record["numeroErros"]);
        // tempoSessao is the whole-second part of the saved phase time, which is over 7 s here.
        float seconds = PlayerPrefs.GetFloat("Players.TimeOnPhase.Ana.Flowers.D1.Partida1");
        Assert.True(seconds > 7);
        Assert.Equal((int)seconds, (int)record["tempoSessao"]);
        Assert.Contains(Output, line => line.StartsWith("Resposta do servidor: {\"id\":1,"));
    }

    [Fact]
    public void WithNoServerTheLevelStillEnds()
    {
        PlaySortingLevelOne();
        // The failed post appears as a WebException line, yet the level is still saved as
        // concluded and endPanel shows within 5 s.
        Assert.Contains(Output, line => line.StartsWith("WebException: "));
        Assert.Equal(1, PlayerPrefs.GetInt("Players.Flowers1.Ana"));
        Run("wait 5");
        Assert.True(Shown("endPanel"));
    }
}
