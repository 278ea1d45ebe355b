/*
 * Keeps a level's shared state in static fields: difficulty, hit and miss counters, and the
 * FinishLevel flag that the UI and star scripts poll. Each frame it decides whether the level or
 * the tutorial is over by counting the active objects tagged Item1Target and Item2Target. Other
 * scripts read and write its timing, coin, star and difficulty-cap properties.
 */
using UnityEngine;

public class L1GameController : MonoBehaviour
{
    //Auxiliares Para Retorno
    public static int difficulty;

    //Registro de Acertos
    public static int qtdCorrectItem1;
    public static int qtdIncorrectItem1;
    public static int qtdCorrectItem2;
    public static int qtdIncorrectItem2;
    public static int qtdDraggedItemDiff1;
    public static int qtdDraggedItemDiff2;
    public static bool item2Distroyed;
    public static string phase;

    #region Variables
    #region Numbers
    //Salvar números
    public float actualProgress;
    public float totalProgress;
    private float _startTime;
    private float _totalTime;
    private int _coinsAmount;
    private int _maxDificultyValue;
    private int _stars;
    #endregion
    #region Booleans
    private bool _finishTutorial;
    /// <summary>
    /// Being static, this flag is shared by every instance and read without a reference; once set
    /// true, nothing in this class sets it back.
    /// </summary>
    private static bool _finishLevel;
    private bool _isTutorial;
    private bool _gameStarted;
    #endregion
    private SoundController soundController;
    #endregion
    #region Properties
    public float StartTime { get => _startTime; set => _startTime = value; }
    public float TotalTime { get => _totalTime; set => _totalTime = value; }
    public static bool FinishLevel { get => _finishLevel; set => _finishLevel = value; }
    public bool IsTutorial { get => _isTutorial; set => _isTutorial = value; }
    public bool GameStarted { get => _gameStarted; set => _gameStarted = value; }
    public bool FinishTutorial { get => _finishTutorial; set => _finishTutorial = value; }
    public int MaxDificultyValue { get => _maxDificultyValue; set => _maxDificultyValue = value; }

    public int CoinsAmount { get => _coinsAmount; set => _coinsAmount = value; }
    public int StarsAmount { get => _stars; set => _stars = value; }
    #endregion

    private void Start()
    {
        soundController = FindObjectOfType<SoundController>();
    }

    void Update()
    {

        #region Verificadores de término de Jogo
        // For difficulty 2 and up, the level ends once no active Item1Target or Item2Target
        // objects remain, the game has started and the tutorial is over. FindGameObjectsWithTag
        // returns only active objects, so hidden targets count as gone.
        if (GameObject.FindGameObjectsWithTag("Item1Target").Length == 0 && GameObject.FindGameObjectsWithTag("Item2Target").Length == 0 && GameStarted && IsTutorial == false && difficulty >= 2)
        {
            FinishLevel = true;
        }
        else if (GameObject.FindGameObjectsWithTag("Item1Target").Length == 3 && GameObject.FindGameObjectsWithTag("Item2Target").Length == 0 && GameStarted && IsTutorial == false && difficulty == 1)
        {
            FinishLevel = true;
        }
        #endregion

        if (difficulty >= 2)
        {
            if (IsTutorial)
            {
                // The tutorial at difficulty 2 and up counts as finished only when both target
                // tags are gone and neither hint audio at SoundController.audioSelected is still
                // playing, so the last hint is never cut short.
                if (GameObject.FindGameObjectsWithTag("Item1Target").Length == 0 && GameObject.FindGameObjectsWithTag("Item2Target").Length == 0 && !soundController.itens1IguaisAudioSource[SoundController.audioSelected].isPlaying && !soundController.itens2IguaisAudioSource[SoundController.audioSelected].isPlaying)
                {
                    FinishTutorial = true;
                }
            }
        }
    }
}
