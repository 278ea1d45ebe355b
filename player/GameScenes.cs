using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>What the game scenes share: the objects reached through statics, the sounds and the HUD.</summary>
public static class GameScenes
{
    /// <summary>Camera, ScoreManager, Timer and SavePref.</summary>
    public static void Basics()
    {
        Camera();
        Obj("ScoreManager").Add<ScoreManager>();
        Obj("Timer").Add<Timer>();
        SavePref();
    }

    /// <summary>
    /// A SoundController with a source for each field named ("tutorialAudios[2]" for an array of
    /// two), all of them in allBlocoAAudios.
    /// </summary>
    public static SoundController Sounds(params string[] fields)
    {
        var go = Obj("SoundController");
        var all = new List<AudioSource>();
        var values = new List<object>();
        foreach (var field in fields)
        {
            var bracket = field.IndexOf('[');
            if (bracket < 0)
            {
                all.Add(Audio(field, go));
                values.Add(field);
                values.Add(all.Last());
                continue;
            }
            var name = field.Substring(0, bracket);
            var sources = Audios(name, go, int.Parse(field.Substring(bracket + 1, field.Length - bracket - 2)));
            all.AddRange(sources);
            values.Add(name);
            values.Add(sources);
        }
        values.Add("allBlocoAAudios");
        values.Add(all.ToArray());
        return go.Add<SoundController>(values.ToArray());
    }

    public static L1ProgressBar ProgressBar(string name, GameObject parent)
    {
        var bar = Obj(name, parent);
        return bar.Add<L1ProgressBar>("slider", bar.Add<Slider>());
    }

    /// <summary>The Bloco A HUD: progress bar, coin counter, end panel (EndGamePanel) and pause panel.</summary>
    public static HUDController Hud()
    {
        var hud = Obj("HUDController");
        var end = Obj("endPanel", hud, false);
        end.Add<Animator>();
        end.Add<AudioSource>("clip", Host.MakeClip("endPanel", 2f));
        Audio("AudioBackToMenu", end);
        end.Add<EndGamePanel>();
        return hud.Add<HUDController>("progressBar", ProgressBar("progressBar", hud), "coinUIText", Text("coinUIText", Obj("coins", hud), "0"),
            "endPanel", end, "textLevel", Text("textLevel", end), "endPanelCoinText", Text("endPanelCoinText", end),
            "objectsToHide", new[] { Obj("objectsToHide[0]", hud) }, "pauseMenuPanel", Obj("pauseMenuPanel", hud, false));
    }
}
