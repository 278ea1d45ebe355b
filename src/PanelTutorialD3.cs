/*
 * Runs the third tutorial with intro audio 3: both items' "Mao" hand animations start hidden while
 * InGameInteraction is active, and Item2's hand appears after the intro clip. Update watches
 * L1GameController's static item2Distroyed to reveal Item1's hand. It also watches FinishTutorial,
 * and then plays the closing audio, hides this panel, shows PanelGameUI and sets the game
 * controller's StartTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelTutorialD3 : MonoBehaviour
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

    void Start()
    {
        audioPlayed = false;
        // This is cleared at start because the static flag may still hold a value from an earlier
        // tutorial.
        L1GameController.item2Distroyed = false;
        gameController = FindObjectOfType<L1GameController>();
        StartCoroutine(IniciarTutorial());
    }

    private IEnumerator IniciarTutorial()
    {
        Item2.transform.Find("Mao").gameObject.SetActive(false);
        Item2.transform.Find("Mao").gameObject.GetComponent<Animator>().enabled = false;
        Item1.transform.Find("Mao").gameObject.SetActive(false);
        Item1.transform.Find("Mao").gameObject.GetComponent<Animator>().enabled = false;
        soundController.PlayIntroAudio(3);
        InGameInteraction.SetActive(true);
        yield return new WaitForSeconds(soundController.introAudioD3.clip.length + 0.1f);
        // The hand is skipped if Item2 was destroyed during the intro wait, since Unity's bool
        // test on an object is false then.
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
        // Marking audioPlayed before the wait keeps Update from starting a second StartGame while
        // the clip plays.
        audioPlayed = true;
        yield return new WaitForSeconds(time + 0.1f);
        // InGameInteraction stays on through the closing clip plus 0.1 seconds.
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
        if (L1GameController.item2Distroyed && !dragItem1Played)
        {
            StartCoroutine(DragItem1Audio());
        }

    }
    private IEnumerator DragItem1Audio()
    {
        yield return new WaitForSeconds(0.1f);
        if (Item1)
        {
            Item1.transform.Find("Mao").gameObject.SetActive(true);
            Item1.transform.Find("Mao").gameObject.GetComponent<Animator>().enabled = true;
        }
        dragItem1Played = true;
    }
}
