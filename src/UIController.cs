/*
 * Runs the menu's panel flow: the start screens, a four-step new-player registration, player
 * selection, task and level choice, and loading of each game scene. It also holds handlers used
 * inside game scenes for pause, speech bubbles and the finish panel. It shares state through
 * static fields on GameController, L1GameController, SavePref, ScoreManager and the level classes,
 * which the loaded scene reads. Registration runs name, parents, therapist, then info, and each
 * step checks its own inputs or plays an error clip. Progress is read from PlayerPrefs keys of the
 * form "Players.<game><level>.<user>", where a value of 1 counts as completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.Impl;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Looked up in Start. ButtonPause, ButtonResume and ButtonBackToMenuScene dereference it, so
    /// those handlers need a GameController in the same scene.
    /// </summary>
    private GameController gameController;

    /// <summary>
    /// Looked up in Start and used by every registration step and intro handler to play clips.
    /// </summary>
    private SoundController soundController;
    public GameObject panelStart;
    public GameObject panelStart2;
    public GameObject panelBlock;
    
    public GameObject panelChooseUser;

    public GameObject panelPauseMenu;
    public GameObject panelBlockHelp;
    public GameObject panelIntro;
    public GameObject panelNewPlayerName;
    public GameObject panelNewPlayerParents;
    public GameObject panelNewPlayerTherapist;
    public GameObject panelNewPlayerInfo;
    public GameObject panelNewTherapist;
    public GameObject panelSelectPlayer;
    public GameObject panelGame;
    public GameObject panelSelectLevel;

    public GameObject panelBlockInfo;
    public GameObject panelSelectLevelChicken;
    public GameObject panelSelectLevelSnake;
    public GameObject panelPermission;
    public GameObject panelFinishGame;
    public GameObject panelSelectTask;
    public GameObject speechText;
    public GameObject speechImage;
    public GameObject speechGameImage;
    public GameObject speechTutorialText;
    public GameObject speechTutorial2Text;
    public TMP_Text dataText;
    public TMP_Text activeDeactiveButtonText;

    public GameObject finishGamePanel;
    public GameObject[] objectsToHide;

    /// <summary>
    /// Static, so it keeps its value across scene reloads in one run. When true, every task opens
    /// its level-select panel. When false, that panel is shown only to players whose level 1 key
    /// for the task equals 1, and everyone else is sent straight into level 1. The same flag sets
    /// whether logButtons are visible.
    /// </summary>
    private static bool activePermission = true;

    /// <summary>
    /// The parents step passes when this field has text. parent2Input is enabled only after this
    /// field has text.
    /// </summary>
    public TMP_InputField parent1Input;
    public TMP_InputField parent2Input;

    /// <summary>
    /// Each check image is paired with an animation object. The coroutines hide the image, show the
    /// animation for one second, then swap them back.
    /// </summary>
    [SerializeField] public GameObject catchMouseImage;
    [SerializeField] public GameObject animationCatchMouse;

    [SerializeField] public GameObject bootsAndShovelsImage;
    [SerializeField] public GameObject animationBootsAndShovels;

    [SerializeField] public GameObject flowersImage;
    [SerializeField] public GameObject animationFlowers;

    [SerializeField] public GameObject animalsImage;
    [SerializeField] public GameObject animationAnimals;

    public TextMeshProUGUI textLevel;
    public TextMeshProUGUI endPanelCoinText;

    /// <summary>
    /// Indexed in the same order as taskNames, so it needs at least nine entries, or
    /// FillTaskCompleted goes out of range.
    /// </summary>
    [SerializeField] public L1ProgressBar[] taskCompletedFill;
    
    /// <summary>
    /// Shown or hidden together by activeOrDeactiveInfoButtons, following activePermission.
    /// </summary>
    public GameObject[] logButtons;

    // Start is called before the first frame update
    void Start()
    {
        gameController = FindObjectOfType<GameController>();
        soundController = FindObjectOfType<SoundController>();
        // The static permission flag may have been toggled before this scene was loaded, so the
        // button label and log buttons are synced to it on every load.
        activeOrDeactiveInfoButtons();
        // ButtonBackToMenuScene sets this flag before reloading the menu, so coming back from a
        // game skips the start screens and opens task selection.
        if (GameController.clickBackMenu)
        {
            BackToMainMenu();
        }
    }

    [Obsolete]
    void Update()
    {
    }

    /// <summary>
    /// Opens task selection directly and, if something was just finished, plays its check-mark
    /// animation. It is called from Start after returning from a game.
    /// </summary>
    public void BackToMainMenu()
    {
        // Cleared so the next normal load of the menu starts at the start panel again.
        GameController.clickBackMenu = false;
        if (GameController.mouseCatchLearnConcluded)
            StartCoroutine(CatchLearnConcluded());
        // All three block A check marks are hidden first. Only the one matching
        // L1GameController.phase is animated and shown again, so the other two stay hidden
        // afterwards.
        if (L1GameController.FinishLevel)
        {
            UncheckAllPhases();
            if (L1GameController.phase == "BootsAndShovels")
                StartCoroutine(PhaseConcluded(bootsAndShovelsImage, animationBootsAndShovels));
            if (L1GameController.phase == "Flowers")
                StartCoroutine(PhaseConcluded(flowersImage, animationFlowers));
            if (L1GameController.phase == "Animals")
                StartCoroutine(PhaseConcluded(animalsImage, animationAnimals));
        }
        // Reset so returning to the menu again does not replay the animation.
        L1GameController.FinishLevel = false;
        panelStart.gameObject.SetActive(false);
        // The intro OK button stays hidden here, because this path goes straight to the task
        // panel.
        panelIntro.transform.Find("ButtonOk").gameObject.SetActive(false);
        panelIntro.gameObject.SetActive(true);
        panelSelectTask.SetActive(true);
        FillTaskCompleted();
    }

    IEnumerator CatchLearnConcluded()
    {
        // Cleared at once, so the animation plays only on the first return after the flag is set.
        GameController.mouseCatchLearnConcluded = false;
        catchMouseImage.SetActive(false);
        animationCatchMouse.SetActive(true);
        yield return new WaitForSeconds(1);
        catchMouseImage.SetActive(true);
        animationCatchMouse.SetActive(false);
    }

    /// <summary>
    /// A generic form of CatchLearnConcluded for any image and animation pair. The swap back runs
    /// one second later, unless the object is disabled first.
    /// </summary>
    IEnumerator PhaseConcluded(GameObject phaseCheckImage, GameObject phaseAnimation)
    {
        phaseCheckImage.SetActive(false);
        phaseAnimation.SetActive(true);
        yield return new WaitForSeconds(1);
        phaseCheckImage.SetActive(true);
        phaseAnimation.SetActive(false);
    }

    void UncheckAllPhases()
    {
        bootsAndShovelsImage.SetActive(false);
        animationBootsAndShovels.SetActive(false);

        flowersImage.SetActive(false);
        animationFlowers.SetActive(false);

        animalsImage.SetActive(false);
        animationAnimals.SetActive(false);
    }

    public void ButtonBegin()
    {
        panelStart.gameObject.SetActive(false);
        panelStart2.gameObject.SetActive(true);
    }

    /// <summary>
    /// playAudioCadastro is called with indices 0 to 3 as the registration advances through its
    /// four steps.
    /// </summary>
    public void ButtonNewPlayer()
    {
        panelStart2.gameObject.SetActive(false);
        panelNewPlayerName.gameObject.SetActive(true);
        soundController.playAudioCadastro(0);
    }

    public void ButtonSelectPlayer()
    {
        panelStart2.gameObject.SetActive(false);
        // The list is rebuilt from SavePref every time, so players saved during this run appear
        // without a reload.
        loadUserDropdownData();
        panelSelectPlayer.gameObject.SetActive(true);
        soundController.selecaoJogador.Play();
    }

    /// <summary>
    /// Options are added directly to the list, so value stays at whatever it was; with no saved
    /// users the list is empty and ButtonBeginSelectPlayer does nothing.
    /// </summary>
    void loadUserDropdownData()
    {
        TMP_Dropdown dropdown = panelSelectPlayer.GetComponentInChildren<TMP_Dropdown>();
        string[] users = SavePref.GetUser();
        
        // Cleared before filling, so repeated visits do not add duplicate entries.
        dropdown.ClearOptions();
        for (int i = 0; i < users.Length; i++)
        {
            TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData(users[i]);
            dropdown.options.Add(option);
        }
    }

    /// <summary>
    /// Index 0 is a placeholder, so value 0 means no therapist is chosen and saved therapist i sits
    /// at value i+1. For example, the second saved therapist has value 2, and ButtonSaveNewPlayer
    /// stores it as index 1.
    /// </summary>
    void loadTherapistSelectionDropdown()
    {
        TMP_Dropdown dropdown = panelNewPlayerTherapist.GetComponentInChildren<TMP_Dropdown>();
        string[] therapists = SavePref.GetTherapists();
        
        dropdown.ClearOptions();
        TMP_Dropdown.OptionData initialOption = new TMP_Dropdown.OptionData("Escolher");
        dropdown.options.Add(initialOption);
        for (int i = 0; i < therapists.Length; i++)
        {

            TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData(therapists[i]);
            dropdown.options.Add(option);
        }
    }

    public void checkNewPlayerNameInput()
    {
        // Only an empty string is rejected, so a name made only of spaces passes.
        if(panelNewPlayerName.GetComponentInChildren<TMP_InputField>().text.ToString() != "")
        {
            panelNewPlayerName.gameObject.SetActive(false);
            loadTherapistSelectionDropdown();
            panelNewPlayerParents.gameObject.SetActive(true);
            soundController.playAudioCadastro(1);
        }
        else
        {
            soundController.playAudioErroCadastro(0);
        }
    }

    public void checkNewPlayerParents()
    {
        string parentsField = parent1Input.text.ToString();
        Toggle toggle = panelNewPlayerParents.GetComponentInChildren<Toggle>();
        // Passes if the first parent field has text or the toggle is on. The second parent field
        // is not checked here.
        if(parentsField != "" || toggle.isOn)
        {
            panelNewPlayerParents.gameObject.SetActive(false);
            panelNewPlayerTherapist.gameObject.SetActive(true);
            soundController.playAudioCadastro(2);
        }
        else
        {
            soundController.playAudioErroCadastro(1);
        }
    }

    public void validateTherapistSelection()
    {
        TMP_Dropdown dropdown = panelNewPlayerTherapist.GetComponentInChildren<TMP_Dropdown>();
        Toggle toggle = panelNewPlayerTherapist.GetComponentInChildren<Toggle>();
        // A dropdown value of 0 is the placeholder, so this step needs a real therapist or the
        // toggle switched on.
        if(dropdown.value != 0 || toggle.isOn)
        {
            panelNewPlayerTherapist.gameObject.SetActive(false);
            panelNewPlayerInfo.gameObject.SetActive(true);
            soundController.playAudioCadastro(3);
        }
        else
        {
            soundController.playAudioErroCadastro(2);
        }
    }

    public void saveNewTherapist()
    {
        // Fields are taken by child order: name, phone, then email. All three must be non-empty.
        TMP_InputField[] inputFields = panelNewTherapist.GetComponentsInChildren<TMP_InputField>();
        string name = inputFields[0].text.ToString();
        string phoneNumber = inputFields[1].text.ToString();
        string email = inputFields[2].text.ToString();

        if(name != "" && phoneNumber != "" && email != "")
        {
            SavePref.SaveTherapist(name,phoneNumber,email);
            panelNewTherapist.SetActive(false);
            panelNewPlayerTherapist.SetActive(true);
            // The therapist dropdown is rebuilt so the therapist just saved appears as its last
            // option.
            loadTherapistSelectionDropdown();
        }
        else
        {
            soundController.erroCadastroTerapeuta.Play();
        }
    }

    public void toggleDropdown()
    {
        Toggle toggle = panelNewPlayerInfo.GetComponentInChildren<Toggle>();
        TMP_Dropdown dropdown = panelNewPlayerInfo.GetComponentInChildren<TMP_Dropdown>();
        // When the toggle is on, ButtonSaveNewPlayer also needs a non-zero choice in this
        // dropdown.
        dropdown.interactable = toggle.isOn;
    }

    public void toggleTherapistDropdown()
    {
        Toggle toggle = panelNewPlayerTherapist.GetComponentInChildren<Toggle>();
        TMP_Dropdown dropdown = panelNewPlayerTherapist.GetComponentInChildren<TMP_Dropdown>();
        // This toggle works the opposite way from toggleDropdown: switching it on disables the
        // therapist dropdown.
        dropdown.interactable = !toggle.isOn;
    }

    public void togglePlayerParentsInput()
    {
        Toggle toggle = panelNewPlayerParents.GetComponentInChildren<Toggle>();
        parent1Input.enabled = !toggle.isOn;
        // The second parent field is editable only while the toggle is off and the first field has
        // text.
        parent2Input.enabled = !toggle.isOn && parent1Input.text.ToString() != "";
    }


    /// <summary>
    /// All checks must pass to save; any failure falls through to the same error audio.
    /// </summary>
    public void ButtonSaveNewPlayer()
    {
        TMP_InputField[] inputFields = panelNewPlayerInfo.GetComponentsInChildren<TMP_InputField>();
        Toggle toggle = panelNewPlayerInfo.GetComponentInChildren<Toggle>();
        TMP_Dropdown dropdown = panelNewPlayerInfo.GetComponentInChildren<TMP_Dropdown>();
        // Age and city are taken by child order: the first input field is age and the second is
        // city.
        string ageInput = inputFields[0].text.ToString();
        string cityInput = inputFields[1].text.ToString();
         
        int age;
        // Any text int.TryParse accepts passes; for example "7" passes, while "7a" or an empty
        // field fails.
        if(int.TryParse(ageInput, out age))
        {
            if (cityInput != "")
            {
                // Equivalent to "toggle off, or a non-zero dropdown choice". A toggle left on with
                // the placeholder selected fails.
                if ((toggle.isOn == true && dropdown.value != 0) || toggle.isOn == false)
                {
                    string name = panelNewPlayerName.GetComponentInChildren<TMP_InputField>().text.ToString();
                    string parent1 = parent1Input.text.ToString();
                    string parent2 = parent2Input.text.ToString();
                    // Subtracts 1 to undo the placeholder offset. If the therapist toggle was used
                    // to skip, the dropdown may still be at 0, which stores -1.
                    int therapistIndex = panelNewPlayerTherapist.GetComponentInChildren<TMP_Dropdown>().value - 1;
                    int isInCLS = toggle.isOn ? 1 : 0;
                    // When the toggle is off, an empty string is stored instead of an option text.
                    string cls = toggle.isOn ? dropdown.options[dropdown.value].text : "";
                    panelNewPlayerInfo.gameObject.SetActive(false);
                    panelIntro.gameObject.SetActive(true);
                    SavePref.SaveUser(name, parent1, parent2, therapistIndex, isInCLS, cls, age, cityInput);
                    GameController.selectedUser = name;
                    // The new player's coin balance is set to 0 both in PlayerPrefs and in the
                    // in-memory ScoreManager value.
                    PlayerPrefs.SetInt("Players.CoinsAmount." + name, 0);
                    ScoreManager.amountCoins = 0;
                    soundController.PlayIntroAudio();
                    // Invoke calls the method by its string name, so renaming ShowOkButtonInit
                    // stops the OK button from appearing, with no compile error. The delay equals
                    // the intro clip's length.
                    Invoke("ShowOkButtonInit", soundController.introAudio.clip.length);
                    return;
                }
            }
        }
        // Reached by a failure at any of the three checks, and the same error clip plays for all
        // of them.
        soundController.playAudioErroCadastro(3);
        
    }


    public void ButtonBackNewPlayer()
    {
        panelSelectTask.SetActive(false);
        panelIntro.gameObject.SetActive(false);
        panelStart2.gameObject.SetActive(true);
        panelNewPlayerName.gameObject.SetActive(false);
    }

    public void ButtonBackSelectPlayer()
    {
        panelStart2.gameObject.SetActive(true);
        panelSelectPlayer.gameObject.SetActive(false);
    }

    public void ButtonBeginSelectPlayer()
    {
        TMP_Dropdown dropdown = panelSelectPlayer.GetComponentInChildren<TMP_Dropdown>();
        // With no saved players the dropdown is empty, and indexing options below would fail, so
        // nothing happens.
        if (dropdown.options.Count == 0)
        {
            return;
        }
        // The player is identified by the display text of the chosen option.
        GameController.selectedUser = dropdown.options[dropdown.value].text;
        // ButtonOk opens the task panel and fills the progress bars. By then selectedUser is
        // already set, so the bars show this player's data.
        ButtonOk();
        panelSelectPlayer.gameObject.SetActive(false);
        panelIntro.gameObject.SetActive(true);
        // Loads the saved coin balance into the static ScoreManager value used during play.
        ScoreManager.amountCoins = SavePref.GetUserCoinsAmount(GameController.selectedUser);
        soundController.PlayIntro2Audio();
    }

    public void ShowOkButtonInit()
    {
        panelIntro.transform.Find("ButtonOk").gameObject.SetActive(true);
    }

    public void ButtonOk()
    {
        panelIntro.transform.Find("ButtonOk").gameObject.SetActive(false);
        panelSelectTask.SetActive(true);
        soundController.PlayIntro2Audio();
        FillTaskCompleted();
    }

    public void ButtonCatchMouse()
    {
        GameController.selectedGame = "CatchMouse";
        panelIntro.gameObject.SetActive(false);
        panelSelectTask.SetActive(false);
        soundController.StopIntro2Audio();
        // Numbers 1 to 9 match the position in taskNames plus one; for example CatchMouse is at
        // index 5, so it gets 6.
        SavePref.selectedLevel = 6;
        // The key checked for a mouse game is "Players.CatchMouse1.<user>". It must equal 1, or
        // activePermission must be set, for the level panel to open.
        if(activePermission || PlayerPrefs.GetInt("Players." + GameController.selectedGame + "1." + GameController.selectedUser) == 1)
        {
            panelSelectLevel.gameObject.SetActive(true);
        }
        else
        {
            ButtonCatchMouseLevel1();
        }
    }
    public void ButtonCatchSnake()
    {
        GameController.selectedGame = "CatchSnake";
        panelIntro.gameObject.SetActive(false);
        panelSelectTask.SetActive(false);
        soundController.StopIntro2Audio();
        SavePref.selectedLevel = 8;
        if(activePermission || PlayerPrefs.GetInt("Players." + GameController.selectedGame + "1." + GameController.selectedUser) == 1)
        {
            panelSelectLevelSnake.gameObject.SetActive(true);
        }
        else
        {
            ButtonCatchSnakeLevel1();
        }
    }

    public void ButtonCatchChicken()
    {
        GameController.selectedGame = "CatchChicken";
        panelIntro.gameObject.SetActive(false);
        panelSelectTask.SetActive(false);
        soundController.StopIntro2Audio();
        SavePref.selectedLevel = 7;
        if (activePermission || PlayerPrefs.GetInt("Players." + GameController.selectedGame + "1." + GameController.selectedUser) == 1)
        {
            panelSelectLevelChicken.gameObject.SetActive(true);
        }
        else
        {
            ButtonCatchChickenLevel1();
        }
    }

    /// <summary>
    /// The game is chosen from the name of the panel's GameObject. If the name matches none of the
    /// six strings, selectedGame and selectedLevel keep their previous values, but the menu is
    /// still hidden.
    /// </summary>
    public void ButtonSelectLevelPanel(GameObject panelSelectLevel)
    {
        if (panelSelectLevel.name == "PanelSelectLevelBAS")
        {
            GameController.selectedGame = "BootsAndShovels";
            SavePref.selectedLevel = 1;
        }

        if (panelSelectLevel.name == "PanelSelectLevelFlowers")
        {
            GameController.selectedGame = "Flowers";
            SavePref.selectedLevel = 2;
        }

        if(panelSelectLevel.name == "PanelSelectLevelAnimals")
        {
            GameController.selectedGame = "Animals";
            SavePref.selectedLevel = 3;
        }
        if (panelSelectLevel.name == "PanelSelectLevelSheeps")
        {
            GameController.selectedGame = "Sheeps";
            SavePref.selectedLevel = 4;
        }
        if (panelSelectLevel.name == "PanelSelectLevelFeedingAnimals")
        {
            GameController.selectedGame = "FeedingAnimals";
            SavePref.selectedLevel = 5;
        }
        if (panelSelectLevel.name == "PanelSelectLevelTools")
        {
            GameController.selectedGame = "Tools";
            SavePref.selectedLevel = 9;
        }


        panelIntro.gameObject.SetActive(false);
        panelSelectTask.SetActive(false);
        soundController.StopIntro2Audio();

        // The same permission rule as the catch games. When it fails, the matching branch below
        // goes straight to level 1.
        if (activePermission || PlayerPrefs.GetInt("Players." + GameController.selectedGame + "1." + GameController.selectedUser) == 1)
        {
            panelSelectLevel.gameObject.SetActive(true);
        }
        else
        {
            if (panelSelectLevel.name == "PanelSelectLevelBAS")
            {
                // The returned player data is not used on this path.
                SavePref.GetUserGameData(GameController.selectedUser);
                ButtonBootsAndShovels(1);
            }
            if (panelSelectLevel.name == "PanelSelectLevelFlowers")
            {
                SavePref.GetUserGameData(GameController.selectedUser);
                ButtonFlowers(1);
            }
            if (panelSelectLevel.name == "PanelSelectLevelAnimals")
            {
                SavePref.GetUserGameData(GameController.selectedUser);
                ButtonAnimals(1);
            }
            if (panelSelectLevel.name == "PanelSelectLevelSheeps")
            {
                SavePref.GetUserGameData(GameController.selectedUser);
                ButtonSheeps(1);
            }
            if (panelSelectLevel.name == "PanelSelectLevelFeedingAnimals")
            {
                SavePref.GetUserGameData(GameController.selectedUser);
                ButtonFeedingAnimals(1);
            }
            if (panelSelectLevel.name == "PanelSelectLevelTools")
            {
                SavePref.GetUserGameData(GameController.selectedUser);
                ButtonTools(1);
            }
        }
    }

    public void ButtonBackSelectTask()
    {
        panelIntro.gameObject.SetActive(true);
        panelSelectTask.SetActive(true);
        panelSelectLevel.gameObject.SetActive(false);
        panelSelectLevelChicken.gameObject.SetActive(false);
        panelSelectLevelSnake.gameObject.SetActive(false);
    }

    public void ButtonBackSelectTaskGeneric(GameObject panelSelectLevel)
    {
        panelIntro.gameObject.SetActive(true);
        panelSelectTask.SetActive(true);
        panelSelectLevel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The level number is passed through the static GameController.selectedLevel, which the mouse,
    /// chicken and snake handlers below set to 1 to 4.
    /// </summary>
    public void ButtonCatchMouseLevel1()
    {
        GameController.selectedLevel = 1;
        SceneManager.LoadScene("BlocoB_MouseGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchMouseLevel2()
    {
        GameController.selectedLevel = 2;
        SceneManager.LoadScene("BlocoB_MouseGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchMouseLevel3()
    {
        GameController.selectedLevel = 3;
        SceneManager.LoadScene("BlocoB_MouseGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchMouseLevel4()
    {
        GameController.selectedLevel = 4;
        SceneManager.LoadScene("BlocoB_MouseGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchChickenLevel1()
    {
        GameController.selectedLevel = 1;
        SceneManager.LoadScene("BlocoB_ChickenGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchChickenLevel2()
    {
        GameController.selectedLevel = 2;
        SceneManager.LoadScene("BlocoB_ChickenGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchChickenLevel3()
    {
        GameController.selectedLevel = 3;
        SceneManager.LoadScene("BlocoB_ChickenGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchChickenLevel4()
    {
        GameController.selectedLevel = 4;
        SceneManager.LoadScene("BlocoB_ChickenGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }

    public void ButtonCatchSnakeLevel1()
    {
        GameController.selectedLevel = 1;
        SceneManager.LoadScene("BlocoB_SnakeGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchSnakeLevel2()
    {
        GameController.selectedLevel = 2;
        SceneManager.LoadScene("BlocoB_SnakeGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchSnakeLevel3()
    {
        GameController.selectedLevel = 3;
        SceneManager.LoadScene("BlocoB_SnakeGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }
    public void ButtonCatchSnakeLevel4()
    {
        GameController.selectedLevel = 4;
        SceneManager.LoadScene("BlocoB_SnakeGame");
        SceneManager.UnloadSceneAsync("MenuScene");
    }

    public void ButtonBootsAndShovels(int level)
    {
        // The phase is stored so that, after returning, BackToMainMenu can pick which check mark
        // to animate. Difficulty is written to both DropOnBoxLevel and L1GameController.
        L1GameController.phase = "BootsAndShovels";
        DropOnBoxLevel.difficulty = level;
        L1GameController.difficulty = level;
        SceneManager.LoadScene("BlocoA_BootsAndShovels2");
        SceneManager.UnloadSceneAsync("MenuScene");
    }

    public void ButtonFlowers(int level)
    {
        L1GameController.phase = "Flowers";
        DropOnBoxLevel.difficulty = level;
        L1GameController.difficulty = level;
        SceneManager.LoadScene("BlocoA_Flowers2");
        SceneManager.UnloadSceneAsync("MenuScene");
    }

    public void ButtonAnimals(int level)
    {
        L1GameController.phase = "Animals";
        DropOnBoxLevel.difficulty = level;
        L1GameController.difficulty = level;
        SceneManager.LoadScene("BlocoA_Animals2");
        SceneManager.UnloadSceneAsync("MenuScene");
    }

    public void ButtonSheeps(int level)
    {
        // Only SheepLevel.difficulty is set. L1GameController.phase keeps whatever an earlier
        // block A game left there.
        SheepLevel.difficulty = level;
        SceneManager.LoadScene("BlocoA_Sheeps");
        SceneManager.UnloadSceneAsync("MenuScene");
    }

    public void ButtonFeedingAnimals(int level)
    {
        DeliverItemLevel.difficulty = level;
        SceneManager.LoadScene("BlocoA_FeedingAnimals");
        SceneManager.UnloadSceneAsync("MenuScene");
    }

    public void ButtonTools(int level)
    {
        // Tools uses the same DeliverItemLevel.difficulty field as FeedingAnimals, so the last
        // handler called sets it.
        DeliverItemLevel.difficulty = level;
        SceneManager.LoadScene("BlocoB_Tools");
        SceneManager.UnloadSceneAsync("MenuScene");
    }

    public void ButtonHelpBlock()
    {
        panelBlock.gameObject.SetActive(false);
        panelBlockHelp.gameObject.SetActive(true);
    }

    public void ButtonPause()
    {
        // The pause flag is kept on the GameController instance, and the pause and game panels are
        // swapped.
        gameController.isPaused = true;
        panelPauseMenu.gameObject.SetActive(true);
        panelGame.gameObject.SetActive(false);
    }

    public void ButtonBackToMenuScene()
    {
        // Sets clickBackMenu for the reloaded menu's Start, clears the pause flag, and stops and
        // resets Timer before the scene change.
        GameController.clickBackMenu = true;
        gameController.isPaused = false;
        Timer.stopTimer();
        Timer.resetTimer();
        SceneManager.LoadScene("MenuScene");
    }
    public void ButtonResume()
    {
        gameController.isPaused = false;
        panelPauseMenu.gameObject.SetActive(false);
        panelGame.gameObject.SetActive(true);
    }
    public void ButtonBackBlock()
    {
        panelBlockHelp.gameObject.SetActive(false);
        panelBlock.gameObject.SetActive(true);
    }

    public void ShowMouceCatchSpeetch(int actionNumber, string text)
    {
        speechGameImage.gameObject.SetActive(true);
        // actionNumber 0 hides the bubble after 3 seconds, and 1 returns to the menu after 3
        // seconds. Any other value leaves the bubble showing.
        if (actionNumber == 0)
        {
            Invoke("HideMouceCatchSpeetch", 3);
        }
        else if (actionNumber == 1)
        {
            Invoke("ButtonBackToMenuScene", 3);
        }
    }

    public void ShowSpeetchCanva(float seconds)
    {
        speechGameImage.gameObject.SetActive(true);
        // Hidden after the given number of seconds through the same string-named Invoke.
        Invoke("HideMouceCatchSpeetch", seconds);
    }
    public void ShowSpeetchCanva()
    {
        speechGameImage.gameObject.SetActive(true);
    }
    
    public void HideMouceCatchSpeetch()
    {
        speechGameImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only schedules HideTutorialSpeetch, which hides speechGameImage, three seconds later. It
    /// does not show anything itself.
    /// </summary>
    public void ShowTutorialSpeetch()
    {
        Invoke("HideTutorialSpeetch", 3);
    }

    public void HideTutorialSpeetch()
    {
        speechGameImage.gameObject.SetActive(false);
    }

    public void CloseBlockInfo()
    {
        panelBlockInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the panel and then fills dataText. OpenABlockInfo does the same steps in the reverse
    /// order.
    /// </summary>
    public void OpenBlockInfo()
    {
        panelBlockInfo.gameObject.SetActive(true);
        dataText.text = SavePref.GetUserGameData(GameController.selectedUser);
    }
    public void OpenABlockInfo()
    {
        dataText.text = SavePref.GetUserGameData(GameController.selectedUser);
        panelBlockInfo.gameObject.SetActive(true);
    }

    public void ShowFinishLevelPanel(int difficulty)
    {

        // The list is optional: a null or empty array skips hiding.
        if (objectsToHide != null && objectsToHide.Length > 0)
        {
            foreach (var objectToHide in objectsToHide)
            {
                objectToHide.SetActive(false);
            }
        }
        finishGamePanel.gameObject.SetActive(true);
       
        // Unity's object-to-bool conversion skips a label that is unassigned or destroyed.
        if (endPanelCoinText)
        {
            endPanelCoinText.text = ScoreManager.amountCoins.ToString();
        }
        if (textLevel)
        {
            textLevel.text = difficulty.ToString();
        }
    }
    /// <summary>
    /// Parallel arrays: taskQty gives the number of levels for each task. The three catch games
    /// have 4 levels to match their level buttons.
    /// </summary>
    string[] taskNames = new string[] { "BootsAndShovels", "Flowers", "Animals", "Sheeps", "FeedingAnimals", "CatchMouse", "CatchChicken", "CatchSnake", "Tools" };
    int[] taskQty = new int[] { 3, 3, 3, 3, 3, 4, 4, 4,3 };
    public void FillTaskCompleted()
    {
        Debug.Log("FillTaskCompleted");
        int cont = taskNames.Length;
        for (int i = 0; i < cont; i++)
        {
            // The slider for task i is set from the share of its taskQty[i] levels that this
            // player has concluded, as returned by SavePref.
            taskCompletedFill[i].slider.value = (float)SavePref.GetPercOfConcludedLevels(GameController.selectedUser, taskQty[i], taskNames[i]);
        }
    }

    /// <summary>
    /// Checks 21 keys: three levels each for BootsAndShovels, Flowers and Animals, and four each
    /// for the three catch games. Sheeps, FeedingAnimals and Tools are not part of this check.
    /// </summary>
    public void FinishGame()
    {
        bool phase1 = (PlayerPrefs.GetInt("Players.BootsAndShovels1." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.BootsAndShovels2." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.BootsAndShovels3." + GameController.selectedUser) == 1);
        bool phase2 = (PlayerPrefs.GetInt("Players.Flowers1." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.Flowers2." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.Flowers3." + GameController.selectedUser) == 1);
        bool phase3 = (PlayerPrefs.GetInt("Players.Animals1." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.Animals2." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.Animals3." + GameController.selectedUser) == 1);
        bool phaseBMouse = (PlayerPrefs.GetInt("Players.CatchMouse1." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.CatchMouse2." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.CatchMouse3." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.CatchMouse4." + GameController.selectedUser) == 1);
        bool phaseBChicken = (PlayerPrefs.GetInt("Players.CatchChicken1." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.CatchChicken2." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.CatchChicken3." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.CatchChicken4." + GameController.selectedUser) == 1);
        bool phaseBSnake = (PlayerPrefs.GetInt("Players.CatchSnake1." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.CatchSnake2." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.CatchSnake3." + GameController.selectedUser) == 1
            && PlayerPrefs.GetInt("Players.CatchSnake4." + GameController.selectedUser) == 1);
        // The finish panel opens only if every one of those keys equals 1. Otherwise the method
        // does nothing.
        if (phase1 && phase2 && phase3 && phaseBMouse && phaseBChicken && phaseBSnake)
        {
            panelIntro.SetActive(false);
            panelFinishGame.SetActive(true);

        }
    }


    public void buttonActiveDeactivePermission()
    {
        // Because the flag is static, the change also applies to menu scenes loaded later in the
        // same run.
        activePermission = !activePermission;
        Debug.Log(activePermission);
        activeOrDeactiveInfoButtons();
        buttonClosePanelPermission();
    }

    /// <summary>
    /// Sets the button label to one of two texts and shows or hides every logButtons entry, based
    /// on the permission flag.
    /// </summary>
    private void activeOrDeactiveInfoButtons()
    {
        if (activePermission)
        {
            activeDeactiveButtonText.text = "Desativar";
        }
        else
        {
            activeDeactiveButtonText.text = "Ativar";
        }

        foreach (var logButton in logButtons)
        {
            logButton.gameObject.SetActive(activePermission);
        }
    }

    public void buttonOpenPanelPermission()
    {
        panelPermission.gameObject.SetActive(true);
    }

    public void buttonClosePanelPermission()
    {
        panelPermission.gameObject.SetActive(false);
    }

    public void buttonBackNewPlayerParents()
    {
        // Both parent fields are cleared and the second one is locked, so coming back to this step
        // starts with empty fields.
        parent1Input.text = "";
        parent2Input.text = "";
        parent2Input.enabled = false;
        panelNewPlayerParents.SetActive(false);
        panelNewPlayerName.SetActive(true);
    }

    public void buttonBackNewPlayerTherapist()
    {
        panelNewPlayerTherapist.SetActive(false);
        panelNewPlayerParents.SetActive(true);
    }

    public void buttonBackNewTherapist()
    {
        panelNewTherapist.SetActive(false);
        panelNewPlayerTherapist.SetActive(true);
    }

    public void buttonBackNewPlayerInfo()
    {
        // Going back from the info step leads to the therapist step, not to the new-therapist
        // form.
        panelNewPlayerInfo.SetActive(false);
        panelNewPlayerTherapist.SetActive(true);
    }

    public void changeSkill(string skill)
    {
        // The chosen skill is stored in a static field on SavePref, so it is still set after
        // scenes change.
        SavePref.habilidadeTrabalhada = skill;
    }
}
