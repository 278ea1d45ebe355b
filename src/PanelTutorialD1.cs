/*
 * Plays the first tutorial's intro audio and then reveals the "Mao" hand animation on Item2. Once
 * L1GameController reports FinishTutorial, it plays the closing audio, swaps this panel for the
 * game UI and stamps the game's start time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelTutorialD1 : MonoBehaviour
{
    private SoundController soundController;

    [SerializeField]
    private GameObject PanelGameUI;
    [SerializeField]
    private GameObject Item1;
    [SerializeField]
    private GameObject Item2;
    [SerializeField]
    private GameObject InGameInteraction;

    private L1GameController gameController;
    private bool audioPlayed;

    void Start()
    {
        audioPlayed = false;
        soundController = FindObjectOfType<SoundController>();
        gameController = FindObjectOfType<L1GameController>();
        StartCoroutine(InitializeTutorial());

    }

    // Update is called once per frame
    void Update()
    {
        // audioPlayed is set before StartGame's first wait, so this check starts the closing
        // sequence only once.
        if (gameController.FinishTutorial && !audioPlayed)
        {
            StartCoroutine(StartGame());
        }
    }

    private IEnumerator StartGame()
    {
        var time = SoundController.PlayFinishTutorialAudio();
        audioPlayed = true;
        // Waits for the clip length returned by PlayFinishTutorialAudio, plus 0.1 seconds, before
        // the panel hides itself.
        yield return new WaitForSeconds(time + 0.1f);
        gameObject.SetActive(false);
        PanelGameUI.SetActive(true);
        gameController.StartTime = Time.time;
    }

    private IEnumerator InitializeTutorial()
    {
        Item2.transform.Find("Mao").gameObject.SetActive(false);
        Item2.transform.Find("Mao").gameObject.GetComponent<Animator>().enabled = false;
        soundController.PlayIntroAudio(1);
        yield return new WaitForSeconds(soundController.introAudioD1.clip.length);
        // Unity's bool test on Item2 is false if the object was destroyed during the intro wait,
        // and then the hand is skipped.
        if (Item2)
        {
            Item2.transform.Find("Mao").gameObject.SetActive(true);
            Item2.transform.Find("Mao").gameObject.GetComponent<Animator>().enabled = true;
        }
        
    }
}
