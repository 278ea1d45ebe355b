/*
 * Controls a mouse target the player can catch. Catch plays feedback and then either shows the
 * cage and its animation for a right answer, or records an error and starts MouseSpawner's
 * correct-answer display. After 3.5 seconds it hides everything. CatchTutorial is the tutorial
 * variant: it also ends the tutorial on GameController and shows the progress bar. Command audio
 * is started and stopped by switching its AudioSource's GameObject on and off.
 */
using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField]
    private GameObject spriteMouse;

    [SerializeField]
    private GameObject spriteCage;

    [SerializeField]
    private GameObject animation;

    [SerializeField]
    public AudioSource corretAudio;

    [SerializeField]
    public AudioSource correctionAudio;

    [SerializeField]
    public AudioSource commandAudio;

    [SerializeField]
    public AudioSource wrongAnswer;
    private GameController gameController;

    private MouseSpawner mouseSpawner;

    private SoundController soundController;

    // Start is called before the first frame update
    void Start()
    {
        gameController = FindObjectOfType<GameController>();
        mouseSpawner = FindObjectOfType<MouseSpawner>();
        soundController = FindObjectOfType<SoundController>();
    }

    // Update is called once per frame
    void Update() { }

    public IEnumerator CatchTutorial()
    {
        spriteCage.SetActive(true);
        animation.SetActive(false);

        soundController.PlayFinishTutorialB1Audio();
        // Fixed wait before the enemy and the tutorial mouse are hidden.
        yield return new WaitForSeconds(2.2f);

        gameObject.SetActive(false);
        mouseSpawner.hideTutorialMouse();
        spriteCage.SetActive(false);

        // Resets tapControl and leaves tutorial mode on GameController.
        gameController.tapControl = false;
        gameController.tutorial = false;
        gameController.ShowProgressBar();
    }

    public IEnumerator Catch(bool rightAnswer, bool positiveFeedback)
    {
        commandAudio.gameObject.SetActive(false);
        // The spawn timer restarts on every catch attempt, right or wrong.
        mouseSpawner.resetNextSpawnTime();
        if (positiveFeedback)
        {
            SoundController.PlayAudio(corretAudio);
        }
        // With rightAnswer true and positiveFeedback false, correctionAudio plays in place of
        // corretAudio.
        if (rightAnswer)
        {
            if (!positiveFeedback)
            {
                SoundController.PlayAudio(correctionAudio);
            }
            spriteCage.SetActive(true);
            animation.SetActive(true);
        }
        else
        {
            ScoreManager.registerError();
            StartCoroutine(mouseSpawner.ShowCorrectAnswer());
        }

        yield return new WaitForSeconds(3.5f);
        // tapControl is cleared only for a right answer; a wrong answer leaves it as it was.
        if (rightAnswer)
            gameController.tapControl = false;
        animation.SetActive(false);
        gameObject.SetActive(false);
        spriteCage.SetActive(false);
    }

    public void PlayCommandAudio()
    {
        commandAudio.gameObject.SetActive(true);
    }

    public void StopCommandAudio()
    {
        commandAudio.gameObject.SetActive(false);
    }

    /// <summary>
    /// The object is activated before playing, since activation is how this class toggles its audio
    /// objects.
    /// </summary>
    public void PlayWrongAnswerAudio()
    {
        wrongAnswer.gameObject.SetActive(true);
        SoundController.PlayAudio(wrongAnswer);
    }

    public void PlayAnimation()
    {
        animation.SetActive(true);
    }

    public void PlayAudio() { }
}
