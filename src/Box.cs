/*
 * Judges an item dropped on a box by comparing its tag with acceptedTag. A match is destroyed and,
 * outside panel 0, plays feedback audio and scores. A mismatch records an error and, after any
 * feedback clip, sends the item back through PutItemOnBox.
 */
using System.Collections;
using UnityEngine;

public class Box : MonoBehaviour
{
    public string acceptedTag;
    private void Start()
    {

    }

    // Update is called once per frame
    void Update() { }

    public void checkAnswer(GameObject objeto)
    {
        AudioSource correctionAudio = null;
        // DropOnBoxLevel leaves panel 0 out of maxScore, so no audio is chosen and no score is
        // given there; errors are still recorded.
        if (DropOnBoxLevel.currentPanel != 0)
            correctionAudio = SoundController.SelectAudioAccordingToAnswer(objeto.tag, acceptedTag);
        if (objeto.tag == acceptedTag)
        {
            if (DropOnBoxLevel.currentPanel != 0)
            {
                if (correctionAudio != null) correctionAudio.Play();
                ScoreManager.updateScore(1, 5);
            }
            Destroy(objeto);
        }
        else
        {
            ScoreManager.registerError();
            StartCoroutine(correction(objeto, correctionAudio));
        }
    }

    IEnumerator correction(GameObject objeto, AudioSource feedback)
    {
        if (feedback != null)
        {
            feedback.Play();
            // The item returns one second after the clip ends, or at once when there is no clip.
            yield return new WaitForSeconds(feedback.clip.length + 1f);
        }
        objeto.GetComponent<PutItemOnBox>().sendToCorrectPlace();
    }
}
