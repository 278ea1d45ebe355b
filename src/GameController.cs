/*
 * Holds cross-scene selections as statics (user, game, level, score) and per-scene flags such as
 * circleHit, tapControl and tutorial that other components read and set. Start resets score and
 * hides the progress bar when one is assigned. finishLevel asks UIController to show the finish
 * panel for selectedLevel.
 */
using TMPro;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static bool clickBackMenu = false;
    public static bool mouseCatchLearnConcluded;
    public static string selectedGame;
    public static string selectedUser;
    public static int score = 0;
    public static int selectedLevel;
    public bool circleHit = false;
    public bool tapControl = false;
    public bool isPaused = false;
    public bool tutorial = true;
    [SerializeField]
    private L1ProgressBar l1ProgressBar;
    private UIController uiController;

    void Start()
    {
        uiController = FindObjectOfType<UIController>();
        score = 0;
        if(l1ProgressBar != null)
        {
            HideProgressBar();
        }
    }

    public void HideProgressBar()
    {
        l1ProgressBar.gameObject.SetActive(false);
    }

    public void ShowProgressBar()
    {
        l1ProgressBar.gameObject.SetActive(true);
    }

    public void finishLevel()
    {
        uiController.ShowFinishLevelPanel(selectedLevel);
    }
}
