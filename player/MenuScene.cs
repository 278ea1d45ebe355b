using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// MenuScene: the title panels, the player and therapist registration panels, the task and level
/// panels with their progress, the permission and report panels, and the menu's sounds.
/// </summary>
public static class MenuScene
{
    public static readonly string[] LevelPanels =
    {
        "PanelSelectLevelBAS", "PanelSelectLevelFlowers", "PanelSelectLevelAnimals",
        "PanelSelectLevelSheeps", "PanelSelectLevelFeedingAnimals", "PanelSelectLevelTools"
    };

    public static void Build()
    {
        Camera();
        var background = Obj("Background").Add<Background>();
        Obj("BackgroundSprite", background.gameObject).Add<SpriteRenderer>("sprite", Host.MakeSprite("background", 10, 10));
        Obj("MyCursor").Add<MyCursor>("myCursor", new Texture2D(32, 32) { name = "cursor" });

        var sounds = Obj("SoundController");
        var menuAudios = new[]
        {
            Audio("introAudio", sounds, 2f), Audio("intro2Audio", sounds, 2f), Audio("erroCadastroTerapeuta", sounds), Audio("selecaoJogador", sounds)
        };
        var cadastro = Audios("audiosCadastroJogador", sounds, 4);
        var erros = Audios("erroCadastroJogador", sounds, 4);
        // allBlocoAAudios joins menuAudios, cadastro and erros in that order.
        sounds.Add<SoundController>("introAudio", menuAudios[0], "intro2Audio", menuAudios[1], "erroCadastroTerapeuta", menuAudios[2],
            "selecaoJogador", menuAudios[3], "audiosCadastroJogador", cadastro, "erroCadastroJogador", erros,
            "allBlocoAAudios", menuAudios.Concat(cadastro).Concat(erros).ToArray());

        var ui = Obj("UIController").Add<UIController>();
        // Every panel here is built inactive; panelStart, set next without false, is the one shown
        // at start.
        foreach (var field in new[] { "panelStart2", "panelBlock", "panelBlockHelp", "panelSelectPlayer", "panelSelectLevel",
            "panelSelectLevelChicken", "panelSelectLevelSnake", "panelFinishGame", "panelSelectTask" })
            ui.Set(field, Obj(field, null, false));
        ui.Set("panelStart", Obj("panelStart"));
        // Built inactive and held by no UIController field.
        foreach (var name in LevelPanels) Obj(name, null, false);

        var intro = Obj("panelIntro", null, false);
        Obj("ButtonOk", intro, false);
        ui.Set("panelIntro", intro);

        var newName = Obj("panelNewPlayerName", null, false);
        newName.Add<TMP_InputField>();
        ui.Set("panelNewPlayerName", newName);
        // Needs the loop above to have set panelSelectPlayer; logButtons and the progress bars
        // likewise need panelSelectTask.
        ui.panelSelectPlayer.Add<TMP_Dropdown>();

        var parents = Obj("panelNewPlayerParents", null, false);
        Obj("noParentsToggle", parents).Add<Toggle>();
        // parent2Input starts disabled, so Commands.Show lists it as locked.
        ui.Set("panelNewPlayerParents", parents)
            .Set("parent1Input", Obj("parent1Input", parents).Add<TMP_InputField>())
            .Set("parent2Input", Obj("parent2Input", parents).Add<TMP_InputField>("enabled", false));

        var therapist = Obj("panelNewPlayerTherapist", null, false);
        therapist.Add<TMP_Dropdown>();
        Obj("noTherapistToggle", therapist).Add<Toggle>();
        ui.Set("panelNewPlayerTherapist", therapist);

        var info = Obj("panelNewPlayerInfo", null, false);
        Obj("ageInput", info).Add<TMP_InputField>();
        Obj("cityInput", info).Add<TMP_InputField>();
        Obj("schoolToggle", info).Add<Toggle>();
        // Starts not interactable, so Commands.Show marks it locked.
        var series = Obj("seriesDropdown", info).Add<TMP_Dropdown>("interactable", false);
        // Escolher is option 0, so the five grades are option indices 1 to 5.
        foreach (var option in new[] { "Escolher", "1º ano", "2º ano", "3º ano", "4º ano", "5º ano" }) series.options.Add(new TMP_Dropdown.OptionData(option));
        ui.Set("panelNewPlayerInfo", info);

        var newTherapist = Obj("panelNewTherapist", null, false);
        foreach (var field in new[] { "nameInput", "phoneInput", "emailInput" }) Obj(field, newTherapist).Add<TMP_InputField>();
        ui.Set("panelNewTherapist", newTherapist);

        var permission = Obj("panelPermission", null, false);
        ui.Set("panelPermission", permission).Set("activeDeactiveButtonText", Text("activeDeactiveButtonText", permission));
        var blockInfo = Obj("panelBlockInfo", null, false);
        ui.Set("panelBlockInfo", blockInfo).Set("dataText", Text("dataText", blockInfo));
        ui.Set("logButtons", new[] { Obj("logButtons[0]", ui.panelSelectTask), Obj("logButtons[1]", ui.panelSelectTask) });

        var fills = new L1ProgressBar[9];
        for (int i = 0; i < fills.Length; i++)
        {
            var bar = Obj($"taskCompletedFill[{i}]", ui.panelSelectTask);
            fills[i] = bar.Add<L1ProgressBar>("slider", bar.Add<Slider>());
        }
        ui.Set("taskCompletedFill", fills);
        // Field names capitalise the phase's first letter: catchMouse gives catchMouseImage and
        // animationCatchMouse.
        foreach (var phase in new[] { "catchMouse", "bootsAndShovels", "flowers", "animals" })
        {
            ui.Set(phase + "Image", Obj(phase + "Image", ui.panelSelectTask, false));
            ui.Set("animation" + char.ToUpper(phase[0]) + phase.Substring(1), Obj("animation" + char.ToUpper(phase[0]) + phase.Substring(1), ui.panelSelectTask, false));
        }
    }
}
