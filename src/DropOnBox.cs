/*
 * Acts as a sorting box that judges each item whose trigger enters it against objetoEsperado, in
 * tutorial or game mode. An accepted item is destroyed, and the other box's Block overlay is
 * turned off. If the item still has wasPlacedAtRightBox set, same-object audio plays, and in game
 * mode the item also scores. Items tagged Item1Diff or Item2Diff play a distractor clip and then
 * leave through GenericAnimation. Any other wrong item plays a correction clip. InGameInteraction
 * is shown while each clip plays, and per-type counters are kept in static fields of
 * L1GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class DropOnBox : MonoBehaviour
{
    /// <summary>
    /// Tag this box accepts; every other tag is handled as a distractor or a wrong item.
    /// </summary>
    public string objetoEsperado;

    [SerializeField]
    private L1ProgressBar progressBar;
    private L1GameController gameController;

    [SerializeField]
    private SoundController soundController;

    /// <summary>
    /// Other box, whose Block child is hidden and whose Animator is stopped after a drop is
    /// accepted here; it may be left empty.
    /// </summary>
    [SerializeField]
    private GameObject caixaErrada;

    /// <summary>
    /// Shown for the length of each feedback clip.
    /// </summary>
    [SerializeField]
    private GameObject InGameInteraction;

    [SerializeField]
    private bool isTutorial;

    // Start is called before the first frame update
    void Start()
    {
        gameController = FindObjectOfType<L1GameController>();

        // Cleared and then set from this box's flag, so IsTutorial reflects the box whose Start
        // ran last.
        gameController.IsTutorial = false;

        if (isTutorial)
        {
            gameController.IsTutorial = true;
        }

        // Requires a child named Block; each box starts with its own Block hidden.
        transform.Find("Block").gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (isTutorial)
        {
            Tutorial(target);
            return;
        }

        Game(target);
        
    }

    void Game(Collider2D target)
    {

        // Any item entering a box in game mode marks the game as started.
        gameController.GameStarted = true;

        if (target.CompareTag(objetoEsperado))
        {
            // AnswerCorrection clears wasPlacedAtRightBox after a wrong drop, so an item corrected
            // later is removed without points.
            if (target.GetComponent<Item>().wasPlacedAtRightBox)
            {
                ScoreManager.updateScore(1, 5);
                StartCoroutine(SameObjectsAudio(target.tag));
            }
            Destroy(target.gameObject);
            // Once this box accepts an item, the other box's Block overlay is turned off and its
            // animation frozen.
            if (caixaErrada)
            {
                GameObject caixaErradaBlock = caixaErrada?.transform.Find("Block").gameObject;
                caixaErradaBlock.SetActive(false);
                caixaErradaBlock.GetComponent<Animator>().enabled = false;
            }

        }
        else
        {
            // Only distractor tags go to DiffAudio; any other wrong tag, including the other
            // target type, goes to AnswerCorrection.
            if (target.CompareTag("Item1Diff") || target.CompareTag("Item2Diff"))
            {
                

                StartCoroutine(DiffAudio(target.gameObject, objetoEsperado));
                
            }
            else
                StartCoroutine(AnswerCorrection(target.gameObject));

        }

    }

    /// <summary>
    /// Same flow as Game but with no scoring and no GameStarted flag. Accepting an Item2Target also
    /// reports tutorial progress: it finishes the tutorial at difficulty 1 and sets item2Distroyed
    /// at higher difficulties.
    /// </summary>
    void Tutorial(Collider2D target)
    {

        if (target.CompareTag(objetoEsperado))
        {
            if(target.GetComponent<Item>().wasPlacedAtRightBox)
                StartCoroutine(SameObjectsAudio(target.tag));
            if (L1GameController.difficulty == 1 && target.CompareTag("Item2Target"))
            {
                gameController.FinishTutorial = true;
            }
            if (L1GameController.difficulty > 1 && target.CompareTag("Item2Target"))
            {
                L1GameController.item2Distroyed = true;
            }

            Destroy(target.gameObject);
            if (caixaErrada)
            {
                GameObject caixaErradaBlock = caixaErrada?.transform.Find("Block").gameObject;
                caixaErradaBlock.SetActive(false);
                caixaErradaBlock.GetComponent<Animator>().enabled = false;
            }

        }
        else
        {
            if (target.CompareTag("Item1Diff") || target.CompareTag("Item2Diff"))
            {
                StartCoroutine(DiffAudio(target.gameObject, objetoEsperado));
            }
            else
                StartCoroutine(AnswerCorrection(target.gameObject));

        }
    }

    /// <summary>
    /// Marks the item as no longer scorable and counts the wrong drop for its type. Its collider is
    /// disabled so it cannot trigger again during the correction clip. After the clip, if the item
    /// still exists, the collider is re-enabled, and outside the tutorial its Mao hand and Animator
    /// are switched on.
    /// </summary>
    IEnumerator AnswerCorrection(GameObject item)
    {
        item.GetComponent<Item>().wasPlacedAtRightBox = false;
        InGameInteraction.SetActive(true);

        if (item.CompareTag("Item1Target"))
        {
            L1GameController.qtdIncorrectItem1++;
            item.GetComponent<CapsuleCollider2D>().enabled = false;
        }
        if (item.CompareTag("Item2Target"))
        {
            L1GameController.qtdIncorrectItem2++;
            item.GetComponent<CircleCollider2D>().enabled = false;
        }

        AudioSource correctionAudio = soundController.PlayAnswerCorrectionAudio(item.tag);

        // The wait equals the clip length, so the returned source must have a clip.
        yield return new WaitForSeconds(correctionAudio.clip.length);
        
        InGameInteraction.SetActive(false);
        // The item may have been destroyed during the wait; Unity's overloaded bool check returns
        // false for it.
        if (item)
        {
            Transform mao = item.transform.Find("Mao");
            if (!isTutorial && mao)
            {
                mao.gameObject.SetActive(true);
            }
            if (!isTutorial)
            {
                item.gameObject.GetComponent<Animator>().enabled = true;
            }

            if (item.CompareTag("Item1Target"))
                item.GetComponent<CapsuleCollider2D>().enabled = true;
            if (item.CompareTag("Item2Target"))
                item.GetComponent<CircleCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Counts the distractor drop and disables its collider. It then plays the clip
    /// SelectAudioAccordingToAnswer picks for this tag and box, and after the clip hands the item
    /// to GenericAnimation, which moves it to its stored position and destroys it.
    /// </summary>
    IEnumerator DiffAudio(GameObject target, string objetoEsperado)
    {

        if (target.tag == "Item1Diff")
        {
            L1GameController.qtdDraggedItemDiff1++;
            target.GetComponent<CapsuleCollider2D>().enabled = false;
        }
        if (target.tag == "Item2Diff")
        {
            L1GameController.qtdDraggedItemDiff2++;
            target.GetComponent<CircleCollider2D>().enabled = false;
        }
        InGameInteraction.SetActive(true);

        AudioSource correctionAudio = SoundController.SelectAudioAccordingToAnswer(target.tag, objetoEsperado);
        correctionAudio.Play();

        yield return new WaitForSeconds(correctionAudio.clip.length);

        target.GetComponent<GenericAnimation>().Animate();

        InGameInteraction.SetActive(false);
    }

    /// <summary>
    /// Counts a correct drop for each target type and blocks interaction while the same-object clip
    /// plays. The wait reads the clip at index SoundController.audioSelected in that type's array.
    /// Any other tag does nothing.
    /// </summary>
    IEnumerator SameObjectsAudio(string tag)
    {
        switch (tag)
        {
            case "Item1Target":
                L1GameController.qtdCorrectItem1++;
                InGameInteraction.SetActive(true);

                soundController.PlayObjetosIguaisAudio(tag);

                yield return new WaitForSeconds(soundController.itens1IguaisAudioSource[SoundController.audioSelected].clip.length);

                InGameInteraction.SetActive(false);

                break;
            case "Item2Target":
                L1GameController.qtdCorrectItem2++;
                InGameInteraction.SetActive(true);

                soundController.PlayObjetosIguaisAudio(tag);

                yield return new WaitForSeconds(soundController.itens2IguaisAudioSource[SoundController.audioSelected].clip.length);

                InGameInteraction.SetActive(false);

                break;
            default:
                break;
        }
    }

}
