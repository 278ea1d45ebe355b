/*
 * Runs a drop-on-box level. Start shows the level for the static difficulty, collects its child
 * panels, sums the target items of panels 1 onward into ScoreManager.maxScore and starts the
 * timer. Panel 0 holds an audio-guided tutorial that Update advances each frame until its target
 * lists are empty. Afterwards Update moves to the next panel whenever the current one has no
 * targets left. After the last panel, endLevel saves the results, unlocks progress and shows the
 * end screen. Box reads the static currentPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using static SoundController;

public class DropOnBoxLevel : MonoBehaviour
{
    public GameObject[] levels;
    /// <summary>
    /// Static and 1-based: Start shows levels[difficulty - 1], so the default 3 shows index 2.
    /// </summary>
    public static int difficulty = 3;

    public GameObject boxHiddenAtLevel1;
    public GameObject tutorialHands;
    public Animator tutorialAnim;
    public AudioSource introAudio;

    [SerializeField]
    private List<GameObject> objectsOfType1;
    [SerializeField]
    private List<GameObject> objectsOfType2;
    [SerializeField]
    private List<GameObject> levelPanels;

    int maxObjects;
    /// <summary>
    /// Index of the visible panel; it equals levelPanels.Count once the level is finished.
    /// </summary>
    public static int currentPanel;
    
    int levelIndex;

    /// <summary>
    /// While bIsTalking is set, the tutorial animator gets Step 0 instead of tutorialStep.
    /// </summary>
    bool bIsInTutorial, bEndLevel, bIsTalking;
    int tutorialStep;

    public static DropOnBoxLevel instance;
    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        levelIndex = difficulty - 1;
        levels[levelIndex].SetActive(true);

        currentPanel = 0;
        getLevelPanels();

        // The serialized lists are replaced with fresh ones here, so values set in the inspector
        // are not used.
        objectsOfType1 = new List<GameObject>();
        objectsOfType2 = new List<GameObject>();
        updateObjectLists();

        maxObjects = 0;
        // Starts at 1 so tutorial panel 0 adds nothing: two panels with 3+2 and 4+1 targets give
        // maxObjects 10.
        for (int i = 1; i < levelPanels.Count; i++)
        {
            maxObjects += getNumberOfObjectsInPanel("Item1Target", i) + getNumberOfObjectsInPanel("Item2Target", i);
        }
        ScoreManager.maxScore = maxObjects;

        if(difficulty == 1)
        {
            boxHiddenAtLevel1.SetActive(false);
        }

        Timer.startTimer();

        // currentPanel is 0 here, so only the tutorial panel is shown.
        updatePanel();

        bIsInTutorial = true;
        bEndLevel = false;
        tutorialStep = 0;

        StartCoroutine(waitIntroAudio());
    }

    IEnumerator waitIntroAudio()
    {
        bIsTalking = true;

        // Tutorial step 1 begins only after the intro clip plus half a second.
        yield return new WaitForSeconds(introAudio.clip.length + 0.5f);

        StartCoroutine(playTutorialStep(1));
    }

    // Update is called once per frame
    void Update()
    {
        tutorialHands.SetActive(bIsInTutorial);
       
        // Sends 0 while narration plays or outside the tutorial, and the current step otherwise.
        int step = (bIsInTutorial && !bIsTalking)? tutorialStep : 0;
        tutorialAnim.SetInteger("Step", step);
        // Visible only when difficulty is not 1, before bEndLevel is set and while not paused.
        boxHiddenAtLevel1.SetActive((difficulty != 1 && !bEndLevel && !HUDController.bIsPaused));

        if (bIsInTutorial)
        {
            updateObjectLists();

            // Step 1 ends when panel 0 has no Item1Target left: the tutorial ends if Item2Target
            // items are gone too, otherwise step 2 starts. Both coroutines change state at once,
            // so this branch runs a single time.
            if (tutorialStep == 1 && objectsOfType1.Count == 0)
            {
                if (objectsOfType2.Count == 0)
                {
                    tutorialAnim.SetInteger("Step", 0);
                    StartCoroutine(endTutorial());
                }
                else
                {
                    

                    StartCoroutine(playTutorialStep(2));
                }

                
            }
            
            if(tutorialStep == 2 && objectsOfType2.Count == 0)
            {
                tutorialAnim.SetInteger("Step", 0);
                StartCoroutine(endTutorial());
            }
        }
        else
        {
            // Stops all checks once the last panel is passed; without it levelPanels[currentPanel]
            // would index past the end.
            if (currentPanel != levelPanels.Count)
            {
                updateObjectLists();

                // An emptied panel advances: with 3 panels, clearing panel 2 makes currentPanel 3
                // and starts endLevel.
                if (objectsOfType1.Count == 0 && objectsOfType2.Count == 0)
                {
                    currentPanel++;

                    if (currentPanel == levelPanels.Count)
                    {
                        StartCoroutine(endLevel());
                    }
                    else
                    {
                        updatePanel();
                    }
                    
                }
            }
        }
    }

    /// <summary>
    /// The saved percentage is 100 * score / maxScore in float, cut to int: 8 of 10 gives 80. The
    /// end screen appears 5 seconds after saving.
    /// </summary>
    IEnumerator endLevel()
    {
        //Stop timer
        Timer.stopTimer();

        //Save data
        SavePref.SaveUserGameData(GameController.selectedUser, GameController.selectedGame, difficulty, ScoreManager.score,
        ScoreManager.erros, (int)(100f * ScoreManager.score / ScoreManager.maxScore), ScoreManager.amountCoins, Timer.gameTime);

        //Send metricas
        StartCoroutine(SavePref.SendMetricas());

        //Reset timer
        Timer.resetTimer();

        //Unlock next level
        SavePref.SetGameConcluded(GameController.selectedUser, difficulty);

        yield return new WaitForSeconds(5);
        HUDController.endLevel(difficulty);

        // Set only after the delay, so the box hidden at level 1 stays visible until the end
        // screen.
        bEndLevel = true;
    }

    /// <summary>
    /// Lists are rebuilt from the current panel's direct children each call, matched by tag alone.
    /// </summary>
    void updateObjectLists()
    {
        objectsOfType1.Clear();
        objectsOfType2.Clear();
        for (int i = 0; i < levelPanels[currentPanel].transform.childCount; i++)
        {
            GameObject child = levelPanels[currentPanel].transform.GetChild(i).gameObject;
            if (child.tag == "Item1Target")
            {
                objectsOfType1.Add(child);
            }
            else if (child.tag == "Item2Target")
            {
                objectsOfType2.Add(child);
            }
        }
    }

    void getLevelPanels()
    {
        levelPanels = new List<GameObject>();
        for (int i = 0; i < levels[levelIndex].transform.childCount; i++)
        {
            levelPanels.Add(levels[levelIndex].transform.GetChild(i).gameObject);
        }
    }

    int getNumberOfObjectsInPanel(string tag, int panelIndex)
    {
        int count = 0;
        for (int i = 0; i < levelPanels[panelIndex].transform.childCount; i++)
        {
            if (levelPanels[panelIndex].transform.GetChild(i).gameObject.tag == tag)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Activates only the panel at currentPanel and deactivates every other one.
    /// </summary>
    void updatePanel()
    {
        for (int i = 0; i < levelPanels.Count; i++)
        {
            if (i == currentPanel)
            {
                levelPanels[i].SetActive(true);
            }
            else
            {
                levelPanels[i].SetActive(false);
            }
        }
    }

    IEnumerator endTutorial()
    {
        // Cleared at once, so from the next frame Update's panel-advance branch takes over while
        // the finish clip plays.
        bIsInTutorial = false;
        yield return new WaitForSeconds(SoundController.PlayFinishTutorialAudio() + 1);
        updatePanel();
    }

    IEnumerator playTutorialStep(int step)
    {
        tutorialStep = step;
        bIsTalking = true;
        // Steps are 1-based and tutorial audio indices are 0-based; the talking flag covers the
        // clip plus one second.
        yield return new WaitForSeconds(SoundController.playTutorialAudio(step-1) + 1);
        bIsTalking = false;
    }
}
