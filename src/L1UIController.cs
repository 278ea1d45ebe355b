/*
 * Drives the level's UI flow. It opens the tutorial panel for the current difficulty, and the
 * first time the game panel is active it shows only that difficulty's item set. When
 * L1GameController.FinishLevel turns true, it runs a single end sequence that records time, coins
 * and stars, swaps to the finish panel, plays the end audio and marks the game as concluded.
 * Pausing hides the active panel and disables L1GameController until resume.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class L1UIController : MonoBehaviour
{
    [SerializeField]
    private GameObject panelFinishLevel; 
    [SerializeField]
    private GameObject panelGameUI;
    [SerializeField]
    private GameObject panelPauseMenu;
    [SerializeField]
    private GameObject ItemsD1;
    [SerializeField]
    private GameObject ItemsD2;
    [SerializeField]
    private GameObject ItemsD3;

    [Header("Tutoriais")]
    [SerializeField]
    private GameObject panelTutorialD1; //Envolvidos no Tutorial
    [SerializeField]
    private GameObject panelTutorialD2;
    [SerializeField]
    private GameObject panelTutorialD3;

    public TextMeshProUGUI txtFinishPanelScore;

    public Animator continueButtonAnimation; // Controlar quando e onde a animação do continuar vai startar

    private L1GameController gameController;
    private bool renderizedFirstTime;
    private bool alreadyFinished;
    public TextMeshProUGUI[] scoreDisplayers;
    private GameObject panelToResume;
    private SoundController soundController;
    public GameObject boxToHideAtLevel1;

    void Start()
    {
        // The continue button's animation stays off until ChangePanel turns it on after the finish
        // audio.
        this.continueButtonAnimation.enabled = false;
        alreadyFinished = false;
        soundController = FindObjectOfType<SoundController>();
        gameController = FindObjectOfType<L1GameController>();

        // Every score display starts at the coin total saved for the selected user.
        foreach(TextMeshProUGUI display in scoreDisplayers)
        {
            display.text = SavePref.GetUserCoinsAmount(GameController.selectedUser).ToString();
        }
        
        // Only difficulties 1 to 3 open a tutorial panel; any other value leaves all three hidden.
        switch (L1GameController.difficulty)
        {
            case 1:
                panelTutorialD1.SetActive(true);
                if (boxToHideAtLevel1)
                {
                    boxToHideAtLevel1.SetActive(false);
                }
                break;
            case 2:
                panelTutorialD2.SetActive(true);
                break;
            case 3:
                panelTutorialD3.SetActive(true);
                break;
        }
    }

    [System.Obsolete]
    void Update()
    {
        // The renderizedFirstTime flag makes the item setup run once, on the first frame the game
        // panel is active.
        if (panelGameUI.active == true && renderizedFirstTime == false)
        {
            InitializeGameConfigs();
        }
        if (L1GameController.FinishLevel == true && alreadyFinished == false)
        {
            // ChangePanel sets alreadyFinished before its first yield, and StartCoroutine runs it
            // up to that point right away, so this line starts the coroutine only once.
            StartCoroutine(ChangePanel()); //Chama absolutamente todo o resto que deve acontecer no fim do jogo
        }

        // At difficulty 1, once no Item2Target remains active, the second set of movable items and
        // the Item1 items are switched on. This repeats every frame while the condition holds,
        // which has no further effect.
        if(L1GameController.difficulty == 1 && panelGameUI.activeSelf && GameObject.FindGameObjectsWithTag("Item2Target").Length == 0)
        {
            // Activating the new Bottom Items
            this.ItemsD1.transform.Find("Itens2Moveis2").gameObject.SetActive(true);
            this.ItemsD1.transform.Find("Itens1Moveis").gameObject.SetActive(true);
        }
    }

    //Em tempo controlado muda diretamente o painel para o Final
    IEnumerator ChangePanel()
    {
        alreadyFinished = true;
        // Elapsed time depends on StartTime being set elsewhere; it is read here and never set in
        // this class.
        gameController.TotalTime = Time.time - gameController.StartTime;
        gameController.CoinsAmount = ScoreManager.amountCoins;
        // Integer division over the cap of 6 set in InitializeGameConfigs: a score of 6 gives 3
        // stars, 5 gives 2, 1 gives 0.
        gameController.StarsAmount = 3 * ScoreManager.score / gameController.MaxDificultyValue;

        // The three-second pause keeps the game view on screen before the finish panel replaces
        // it.
        yield return new WaitForSeconds(3f);

        panelGameUI.SetActive(false);
        txtFinishPanelScore.text = gameController.CoinsAmount.ToString();
        panelFinishLevel.SetActive(true);
        soundController.finishLevel.Play();

        // Waits for the finish clip to end before the continue audio and button animation start,
        // so the two sounds don't overlap.
        yield return new WaitForSeconds(soundController.finishLevel.clip.length);
        soundController.continueButton.Play();
        this.continueButtonAnimation.enabled = true;
        gameController.FinishTutorial = false;

        SavePref.SetGameConcluded(GameController.selectedUser, L1GameController.difficulty);
    }

    public void ButtonPauseGame(GameObject panelActiveBeforePause)
    {
        // The panel is stored so ButtonResumeGame can restore it. Resume needs a prior pause, or
        // panelToResume is still unset.
        panelToResume = panelActiveBeforePause;
        panelActiveBeforePause.SetActive(false);
        panelPauseMenu.SetActive(true);
        // Disabling the controller stops its Update, so no finish or tutorial checks run while
        // paused.
        gameController.enabled = false;
    }

    public void ButtonResumeGame()
    {
        panelPauseMenu.gameObject.SetActive(false);
        panelToResume.gameObject.SetActive(true);
        gameController.enabled = true;
    }

    public void ButtonMainMenu()
    {
        GameController.clickBackMenu = true;
        SceneManager.LoadScene("MenuScene");
        SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().name);
    }

    private void InitializeGameConfigs()
    {
        renderizedFirstTime = true;

        // Each difficulty enables one item container and disables the other two. The cap of 6 is
        // the same for all three and is the divisor for stars.
        if (L1GameController.difficulty == 1)
        {
            ItemsD1.SetActive(true);
            ItemsD2.SetActive(false);
            ItemsD3.SetActive(false);

            // At breginning this object have to be not null and notactive
            GameObject container = this.ItemsD1.transform.Find("Itens2Moveis").gameObject;
            // Itens2Moveis starts active and the other two groups start hidden; Update reveals the
            // others once the Item2Target objects are gone.
            container.SetActive(true);

            this.ItemsD1.transform.Find("Itens1Moveis").gameObject.SetActive(false);
            this.ItemsD1.transform.Find("Itens2Moveis2").gameObject.SetActive(false);

            gameController.MaxDificultyValue = 6; //Hard Code baseado na estrutura para poder enquadrar de forma padronizada para cada fase
        }
        else if (L1GameController.difficulty == 2)
        {
            ItemsD1.SetActive(false);
            ItemsD2.SetActive(true);
            ItemsD3.SetActive(false);

            gameController.MaxDificultyValue = 6; //Hard Code baseado na estrutura para poder enquadrar de forma padronizada para cada fase
        }
        else // 3
        {
            ItemsD1.SetActive(false);
            ItemsD2.SetActive(false);
            ItemsD3.SetActive(true);

            gameController.MaxDificultyValue = 6; //Hard Code baseado na estrutura para poder enquadrar de forma padronizada para cada fase
        }
    }
}
