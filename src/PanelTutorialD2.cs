/*
 * Runs the second tutorial: during intro audio 2 the hands on both items are hidden and
 * InGameInteraction is active, and afterwards Item2's hand animation is shown. When
 * L1GameController's static item2Distroyed turns true, Item1's hand is shown next. When
 * FinishTutorial is set, the closing audio plays, then the panel gives way to PanelGameUI and the
 * start time is recorded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelTutorialD2 : MonoBehaviour
{

    [Space()]
    [Header("Componentes do Painel")]
    [SerializeField]
    private GameObject Item1;
    [Space()]
    [Header("Componentes do Painel")]
    [SerializeField]
    private GameObject Item2;
    [Space()]
    [Header("Componentes do Painel")]
    [SerializeField]
    private GameObject InGameInteraction;
    [Space()]
    [Header("Componentes do Painel")]
    [SerializeField]
    private GameObject PanelGameUI;
    [SerializeField]
    private SoundController soundController;

    private L1GameController gameController;
    private bool audioPlayed;
    private bool dragItem1Played;
    public static bool bootDistroyed;

    void Start()
    {
        audioPlayed = false;
        // item2Distroyed is static and may still hold a value from an earlier tutorial, so it is
        // cleared before Update starts watching it.
        L1GameController.item2Distroyed = false;
        gameController = FindObjectOfType<L1GameController>();
        StartCoroutine(InitializeTutorial());
    }

    private IEnumerator InitializeTutorial()
    {
        Item2.transform.Find("Mao").gameObject.SetActive(false);
        Item2.transform.Find("Mao").gameObject.GetComponent<Animator>().enabled = false;
        Item1.transform.Find("Mao").gameObject.SetActive(false);
        Item1.transform.Find("Mao").gameObject.GetComponent<Animator>().enabled = false;
        soundController.PlayIntroAudio(2);
        InGameInteraction.SetActive(true);
        // InGameInteraction stays active through the intro clip and an extra 0.1 seconds, then is
        // turned off.
        yield return new WaitForSeconds(soundController.introAudioD2.clip.length + 0.1f);
        if (Item2)
        {
            Item2.transform.Find("Mao").gameObject.SetActive(true);
            Item2.transform.Find("Mao").gameObject.GetComponent<Animator>().enabled = true;
        }
        InGameInteraction.SetActive(false);
    }

    private IEnumerator StartGame()
    {
        var time = SoundController.PlayFinishTutorialAudio();
        InGameInteraction.SetActive(true);
        // This is set before the wait, so Update does not start StartGame again on later frames.
        audioPlayed = true;
        yield return new WaitForSeconds(time + 0.1f);
        InGameInteraction.SetActive(false);
        gameObject.SetActive(false);
        PanelGameUI.SetActive(true);
        gameController.StartTime = Time.time;
    }

    private void Update()
    {
        if (gameController.FinishTutorial && !audioPlayed)
        {
            StartCoroutine(StartGame());
        }
        if(L1GameController.item2Distroyed && !dragItem1Played)
        {
            StartCoroutine(DragItem1Audio());
        }
    }

    private IEnumerator DragItem1Audio()
    {
        // dragItem1Played is set only after this 0.1-second wait, and Item1's hand is shown only
        // if Item1 still exists.
        yield return new WaitForSeconds(0.1f);
        if (Item1)
        {
            Item1.transform.Find("Mao").gameObject.SetActive(true);
            Item1.transform.Find("Mao").gameObject.GetComponent<Animator>().enabled = true;
        }
        dragItem1Played = true;
    }
}
