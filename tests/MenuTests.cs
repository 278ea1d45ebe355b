/*
 * Drives the menu scene: the title panels, player and therapist registration with its step-by-step
 * checks, player selection, entry into tasks and levels, the permission toggle, progress bars,
 * reports and SavePref's stored lists. Most tests seed PlayerPrefs or GameController statics
 * before Load. They then call UIController methods by name through Run and check panel visibility,
 * ♪ lines in Output and stored values. Some statics outlive a test and are restored by hand.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : PlayerTest
{
    [Fact]
    public void ButtonBeginShowsTheSecondTitlePanel()
    {
        // The "== MenuScene" line shows that Load opened the default scene.
        Load();
        Assert.Contains("== MenuScene", Output);
        Run("click UIController.ButtonBegin");
        var screen = Shows();
        Assert.Contains("panelStart2", screen);
        // Both checks match whole lines of the show listing, so a listed panelStart2 does not
        // count as panelStart.
        Assert.DoesNotContain("panelStart", screen);
    }

    [Fact]
    public void RegisteringAPlayerStopsOnEachEmptyStepThenSavesAndShowsTheTasks()
    {
        // Bia is stored with 35 coins first. The later checks then show that Ana is appended after
        // her and starts with 0 coins.
        SavePref.SaveUser("Bia", "", "", -1, 0, "", 8, "Olinda");
        PlayerPrefs.SetInt("Players.CoinsAmount.Bia", 35);
        Load();
        // The walk passes through player selection and back before opening the new-player form.
        // Each check first fails on its empty step, so the ♪ lines carry erroCadastroJogador
        // indices 0 to 3 in that order.
        Run("click UIController.ButtonBegin", "click UIController.ButtonSelectPlayer", "click UIController.ButtonBeginSelectPlayer",
            "click UIController.ButtonBackNewPlayer", "click UIController.ButtonNewPlayer", "click UIController.checkNewPlayerNameInput");
        Assert.Contains("♪ erroCadastroJogador[0]", Output);
        Assert.True(Shown("panelNewPlayerName"));
        Run("type panelNewPlayerName Ana", "click UIController.checkNewPlayerNameInput", "click UIController.checkNewPlayerParents");
        Assert.Contains("♪ erroCadastroJogador[1]", Output);
        Run("type parent1Input Maria", "click UIController.checkNewPlayerParents", "click UIController.validateTherapistSelection");
        Assert.Contains("♪ erroCadastroJogador[2]", Output);
        // The age "sete" is rejected with index 3, and the info panel stays open.
        Run("set noTherapistToggle true", "click UIController.validateTherapistSelection",
            "type ageInput sete", "type cityInput Recife", "click UIController.ButtonSaveNewPlayer");
        Assert.Contains("♪ erroCadastroJogador[3]", Output);
        Assert.True(Shown("panelNewPlayerInfo"));

        // With the age 7 the save goes through: Ana becomes the selected user with 0 coins in both
        // stores, and Maria is stored under Players.Parent11.
        Run("type ageInput 7", "click UIController.ButtonSaveNewPlayer");
        Assert.Equal(new[] { "Bia", "Ana" }, SavePref.GetUser());
        Assert.Equal("Ana", GameController.selectedUser);
        Assert.Equal(0, SavePref.GetUserCoinsAmount("Ana"));
        Assert.Equal(0, ScoreManager.amountCoins);
        Assert.Equal("Maria", PlayerPrefs.GetString("Players.Parent11"));
        // The intro's OK button appears only after about 2 s.
        Assert.False(Shown("panelIntro/ButtonOk"));
        Run("wait 2.1");
        Assert.True(Shown("panelIntro/ButtonOk"));
        Run("click UIController.ButtonOk");
        Assert.True(Shown("panelSelectTask"));
    }

    [Fact]
    public void ATherapistNeedsAllThreeFieldsAndThenJoinsTheDropdown()
    {
        Load();
        // The therapist form is opened with SetActive. A name and phone alone fail with
        // erroCadastroTerapeuta; once an email is added, Rui joins the dropdown after its first
        // option, "Escolher".
        Run("click panelNewTherapist.SetActive true", "type nameInput Rui", "type phoneInput 9999", "click UIController.saveNewTherapist");
        Assert.Contains("♪ erroCadastroTerapeuta", Output);
        Run("type emailInput rui@example.org", "click UIController.saveNewTherapist");
        var options = Get<TMP_Dropdown>("panelNewPlayerTherapist").options.Select(o => o.text);
        Assert.Equal(new[] { "Escolher", "Rui" }, options);
    }

    [Fact]
    public void SelectingASavedPlayerTakesItsNameAndCoins()
    {
        SavePref.SaveUser("Ana", "", "", -1, 0, "", 7, "Recife");
        SavePref.SaveUser("Bia", "", "", -1, 0, "", 8, "Olinda");
        PlayerPrefs.SetInt("Players.CoinsAmount.Bia", 35);
        Load();
        Run("click UIController.ButtonBegin", "click UIController.ButtonSelectPlayer");
        // Players are listed in the order they were saved. Setting the dropdown to index 1 picks
        // Bia, and her 35 stored coins move into ScoreManager.
        Assert.Equal(new[] { "Ana", "Bia" }, Get<TMP_Dropdown>("panelSelectPlayer").options.Select(o => o.text));
        Run("set panelSelectPlayer 1", "click UIController.ButtonBeginSelectPlayer");
        Assert.Equal("Bia", GameController.selectedUser);
        Assert.Equal(35, ScoreManager.amountCoins);
        Assert.True(Shown("panelSelectTask"));
        Assert.False(Shown("panelSelectPlayer"));
    }

    [Fact]
    public void ATaskShowsItsLevelsWhilePermittedElseStartsLevelOne()
    {
        GameController.selectedUser = "Ana";
        Load();
        // The Sheeps panel sets selectedGame and SavePref.selectedLevel to 4. Its level button
        // with argument 2 loads BlocoA_Sheeps at difficulty 2.
        Run("click UIController.ButtonSelectLevelPanel PanelSelectLevelSheeps");
        Assert.Equal("Sheeps", GameController.selectedGame);
        Assert.Equal(4, SavePref.selectedLevel);
        Assert.True(Shown("PanelSelectLevelSheeps"));
        Run("click UIController.ButtonSheeps 2");
        Assert.Contains("== BlocoA_Sheeps", Output);
        Assert.Equal(2, SheepLevel.difficulty);

        Load();
        // The base class starts with permission on, so one click turns it off. CatchChicken then
        // skips its level panel and starts level 1 of BlocoB_ChickenGame, with
        // SavePref.selectedLevel at 7.
        Run("click UIController.buttonActiveDeactivePermission", "click UIController.ButtonCatchChicken");
        Assert.Equal(7, SavePref.selectedLevel);
        Assert.Contains("== BlocoB_ChickenGame", Output);
        Assert.Equal(1, GameController.selectedLevel);

        // With level 1 marked concluded for Ana, the same button opens the chicken level panel
        // instead. Choosing level 3 keeps the chicken scene.
        SavePref.SetGameConcluded("Ana", 1);
        Load();
        Run("click UIController.ButtonCatchChicken");
        Assert.True(Shown("panelSelectLevelChicken"));
        Run("click UIController.ButtonCatchChickenLevel3");
        Assert.Equal(3, GameController.selectedLevel);
        Assert.Equal("BlocoB_ChickenGame", Host.SceneName);
    }

    [Fact]
    public void BackFromALevelTheTaskPanelShowsEachTasksShareOfConcludedLevels()
    {
        GameController.selectedUser = "Ana";
        GameController.selectedGame = "Flowers";
        SavePref.SetGameConcluded("Ana", 1);
        SavePref.SetGameConcluded("Ana", 3);
        // clickBackMenu makes the menu open at the task panel rather than panelStart. Flowers
        // levels 1 and 3 concluded fill the second bar to 2/3 (two of three levels, checked to
        // three decimals), while the first bar stays at 0.
        GameController.clickBackMenu = true;
        Load();
        Run("wait 0.1");
        Assert.True(Shown("panelSelectTask"));
        Assert.False(Shown("panelStart"));
        Assert.Equal(2f / 3, Get<L1ProgressBar>("taskCompletedFill[1]").slider.value, 3);
        Assert.Equal(0f, Get<L1ProgressBar>("taskCompletedFill[0]").slider.value);
    }

    [Fact]
    public void ThePermissionButtonFlipsItsTextAndTheLogButtons()
    {
        Load();
        Run("click UIController.buttonOpenPanelPermission");
        Assert.True(Shown("panelPermission"));
        // The first click turns permission off: the text reads "Ativar", the log buttons hide and
        // the panel closes. A second click restores "Desativar" and the log buttons.
        Run("click UIController.buttonActiveDeactivePermission");
        Assert.Equal("Ativar", Get<TMP_Text>("activeDeactiveButtonText").text);
        Assert.False(Obj("logButtons[0]").activeSelf);
        Assert.False(Shown("panelPermission"));
        Run("click UIController.buttonActiveDeactivePermission");
        Assert.Equal("Desativar", Get<TMP_Text>("activeDeactiveButtonText").text);
        Assert.True(Obj("logButtons[1]").activeSelf);
    }

    [Fact]
    public void TheReportShowsAndWritesTheSelectedPlayersMatches()
    {
        GameController.selectedUser = "Ana";
        Load();
        // The snake level is played from the menu, then the block info opens from the menu. Match
        // 1 appears with its phase and level 3, and the same level line is written to
        // AnaCatchSnakeLog.txt in the test's data folder.
        PlayAnUntappedSnakeLevel();
        Run("click UIController.ButtonBackToMenuScene", "wait 0.1", "click UIController.OpenBlockInfo");
        Assert.True(Shown("panelBlockInfo"));
        var report = Get<TMP_Text>("dataText").text;
        Assert.Contains("PARTIDA [1]", report);
        Assert.Contains("Fase: CatchSnake", report);
        Assert.Contains("Nível: 3", report);
        Assert.Contains("Nível: 3", File.ReadAllText(Path.Combine(DataDir, "AnaCatchSnakeLog.txt")));
        Run("click UIController.CloseBlockInfo");
        Assert.False(Shown("panelBlockInfo"));
    }

    [Fact]
    public void FinishGameShowsOnlyWhenEveryLevelOfTheSixPhasesIsConcluded()
    {
        GameController.selectedUser = "Ana";
        Load();
        // Every level of the six phases is marked concluded except CatchSnake 4, using keys of the
        // form Players.<game><level>.Ana. That one missing flag keeps panelFinishGame hidden until
        // it is set.
        var phases = new[] { ("BootsAndShovels", 3), ("Flowers", 3), ("Animals", 3), ("CatchMouse", 4), ("CatchChicken", 4), ("CatchSnake", 4) };
        foreach (var (game, levels) in phases)
            for (int level = 1; level <= levels; level++)
                if (game != "CatchSnake" || level != 4) PlayerPrefs.SetInt("Players." + game + level + ".Ana", 1);
        Run("click UIController.FinishGame");
        Assert.False(Shown("panelFinishGame"));
        PlayerPrefs.SetInt("Players.CatchSnake4.Ana", 1);
        Run("click UIController.FinishGame");
        Assert.True(Shown("panelFinishGame"));
    }

    [Fact]
    public void BackButtonsAndTogglesReturnToTheStepBefore()
    {
        Load();
        // Back from the new-player form, and back from player selection, both return to
        // panelStart2.
        Run("click UIController.ButtonBegin", "click UIController.ButtonNewPlayer", "click UIController.ButtonBackNewPlayer");
        Assert.True(Shown("panelStart2"));
        Assert.False(Shown("panelNewPlayerName"));
        Run("click UIController.ButtonSelectPlayer", "click UIController.ButtonBackSelectPlayer");
        Assert.True(Shown("panelStart2"));

        // The no-parents toggle disables the parent input. Going back from the parents step clears
        // the typed name and returns to the name panel.
        Run("click UIController.ButtonNewPlayer", "type panelNewPlayerName Ana", "click UIController.checkNewPlayerNameInput",
            "type parent1Input Maria", "set noParentsToggle true", "click UIController.togglePlayerParentsInput");
        Assert.False(Get<TMP_InputField>("parent1Input").enabled);
        Run("click UIController.buttonBackNewPlayerParents");
        Assert.Equal("", Get<TMP_InputField>("parent1Input").text);
        Assert.True(Shown("panelNewPlayerName"));

        // The no-therapist toggle makes the therapist dropdown non-interactive. Back from the
        // therapist form hides that form.
        Run("click UIController.checkNewPlayerNameInput", "click UIController.checkNewPlayerParents",
            "set noTherapistToggle true", "click UIController.toggleTherapistDropdown");
        Assert.False(Get<TMP_Dropdown>("panelNewPlayerTherapist").interactable);
        Run("click panelNewTherapist.SetActive true", "click UIController.buttonBackNewTherapist");
        Assert.False(Shown("panelNewTherapist"));
        // The school toggle makes the series dropdown interactive. The two back buttons then step
        // through the therapist panel to the parents panel.
        Run("click UIController.validateTherapistSelection", "set schoolToggle true", "click UIController.toggleDropdown");
        Assert.True(Get<TMP_Dropdown>("seriesDropdown").interactable);
        Run("click UIController.buttonBackNewPlayerInfo");
        Assert.True(Shown("panelNewPlayerTherapist"));
        Run("click UIController.buttonBackNewPlayerTherapist");
        Assert.True(Shown("panelNewPlayerParents"));

        // The generic back button takes the name of the panel to close.
        Run("click UIController.ButtonSelectLevelPanel PanelSelectLevelTools", "click UIController.ButtonBackSelectTaskGeneric PanelSelectLevelTools");
        Assert.False(Shown("PanelSelectLevelTools"));
        Assert.True(Shown("panelSelectTask"));
        Run("click UIController.ButtonCatchMouse", "click UIController.ButtonBackSelectTask");
        Assert.False(Shown("panelSelectLevel"));
        Run("click UIController.ButtonHelpBlock");
        Assert.True(Shown("panelBlockHelp"));
        Run("click UIController.ButtonBackBlock");
        Assert.True(Shown("panelBlock"));
        Run("click UIController.changeSkill ATENCAO");
        Assert.Equal("ATENCAO", SavePref.habilidadeTrabalhada);
        // The base constructor does not reset this static, so it is set back here for the tests
        // that follow.
        SavePref.habilidadeTrabalhada = "CLASSIFICAR_OBJETOS";
    }

    [Fact]
    public void TheBackgroundFillsTheCameraViewAndTheCursorIsSet()
    {
        Load();
        Run("wait 0.1");
        // After 0.1 s the show listing reports the background's scale, and the cursor is visible
        // with a texture named cursor.
        Assert.Contains("Background scale=(1.78, 1.00, 1.00)", Shows());
        Assert.True(Cursor.visible);
        Assert.Equal("cursor", Host.Cursor.name);
    }

    [Fact]
    public void SavePrefKeepsListsAndTheShareOfConcludedLevels()
    {
        // A fresh data folder starts with no users. The second SaveUser moves selectedUser to
        // index 1, and therapists are listed in the order they were saved.
        Assert.Empty(SavePref.GetUser());
        SavePref.SaveUser("Ana", "", "", -1, 0, "", 7, "Recife");
        SavePref.SaveUser("Bia", "", "", 0, 1, "2º ano", 8, "Olinda");
        Assert.Equal(new[] { "Ana", "Bia" }, SavePref.GetUser());
        Assert.Equal(1, SavePref.selectedUser);
        SavePref.SaveTherapist("Rui", "9999", "rui@example.org");
        SavePref.SaveTherapist("Lia", "8888", "lia@example.org");
        Assert.Equal(new[] { "Rui", "Lia" }, SavePref.GetTherapists());

        // SetGameConcluded takes no game name, so selectedGame is set first. For Ana, 2 of the 4
        // CatchMouse levels give 0.5; Bia has none and gets 0.
        GameController.selectedGame = "CatchMouse";
        SavePref.SetGameConcluded("Ana", 2);
        SavePref.SetGameConcluded("Ana", 4);
        Assert.Equal(0.5, SavePref.GetPercOfConcludedLevels("Ana", 4, "CatchMouse"));
        Assert.Equal(0, SavePref.GetPercOfConcludedLevels("Bia", 4, "CatchMouse"));
    }

    [Fact]
    public void EachGamesReportHasALineGroupForEachOfItsMatchesAndKeepsTheLongestTime()
    {
        Load();
        // The report is filtered by selectedGame. Two Sheeps matches give PARTIDA [2], the Flowers
        // match is left out, and the percentage and time come from the latest match (66, 20). The
        // longest time keeps 30 from the first match, and the coins take 65 from the last save.
        new GameObject("SavePref").AddComponent<SavePref>();
        GameController.selectedGame = "Sheeps";
        Assert.Equal("", SavePref.GetUserGameData("Ana"));
        SavePref.SaveUserGameData("Ana", "Sheeps", 1, 4, 0, 100, 20, 30f);
        SavePref.SaveUserGameData("Ana", "Sheeps", 3, 6, 2, 66, 50, 20f);
        SavePref.SaveUserGameData("Ana", "Flowers", 2, 3, 1, 50, 65, 10f);
        var report = SavePref.GetUserGameData("Ana");
        Assert.Contains("PARTIDA [2]", report);
        Assert.Contains("Fase: Sheeps\n  Nível: 1", report);
        Assert.DoesNotContain("Flowers", report);
        Assert.Contains("Porcentagem concluída na atividade: 66%", report);
        Assert.Contains("Tempo para terminar a atividade: 20", report);
        Assert.Contains("Maior tempo gasto para terminar a atividade: 30", report);
        Assert.Equal(65, SavePref.GetUserCoinsAmount("Ana"));
        // Switching to Flowers shows only its single match, and the Flowers log file holds no
        // Sheeps entries.
        GameController.selectedGame = "Flowers";
        report = SavePref.GetUserGameData("Ana");
        Assert.DoesNotContain("PARTIDA [2]", report);
        Assert.Contains("Fase: Flowers\n  Nível: 2", report);
        Assert.DoesNotContain("Sheeps", File.ReadAllText(Path.Combine(DataDir, "AnaFlowersLog.txt")));
    }
}
