/*
 * Runs the sheep-pairing level. The counter starts at 2 for the tutorial sheep, and reaching zero
 * the first time ends the tutorial and spawns the real sheep by difficulty. Reaching zero after
 * the spawn saves the results, sends metrics and shows the end screen once. Sheep.OnDestroy lowers
 * the shared counter, and static flags tell Sheep whether the tutorial, instruction audio or a
 * hint is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class SheepLevel : MonoBehaviour
{
    public GameObject sheepPrefab;
    public GameObject tutorialHands;
    public static int numberSheepsOnScene;
    public static Sheep selectedSheep = null;
    /// <summary>
    /// Chooses both maxScore and the spawn counts; only 1, 2 and 3 are handled.
    /// </summary>
    public static int difficulty = 3;

    public static SheepLevel instance;

    public static bool bIsInTutorial;
    public static bool bIsTalking;
    public static bool bHighlightedSheeps = false;

    private bool bHasSpawned;
    private bool bAlreadyEndedLevel;

    public float spawnXmin, spawnXmax;
    public float spawnYmin, spawnYmax;
    public string[] sheepTags;
    public Sprite[] sheepSprites;

    public AudioSource introAudio;
    public AudioSource tutorialAudio;

    public Animator animTutorial;

    private void Awake() {
        instance = this;
        numberSheepsOnScene = 2;
        bIsInTutorial = true;
        bAlreadyEndedLevel = false;
        // maxScore equals the number of pairs spawned (8 sheep give 4, 12 give 6, 18 give 9), so
        // clearing every pair gives progress 1.
        ScoreManager.maxScore = difficulty == 1 ? 4 : difficulty == 2 ? 6 : 9;
    }

    // Start is called before the first frame update
    void Start()
    {
        Timer.startTimer();
        StartCoroutine(this.startTutorial());
    }

    /// <summary>
    /// Waits for the intro clip plus 0.5 s, then plays the tutorial clip and waits its length plus
    /// 0.25 s. bIsTalking hides the hand hints for that whole time.
    /// </summary>
    IEnumerator startTutorial() {
        bIsTalking = true;
        yield return new WaitForSeconds(introAudio.clip.length + 0.5f);
        tutorialAudio.Play();
        yield return new WaitForSeconds(tutorialAudio.clip.length + 0.25f);
        bIsTalking = false;
        animTutorial.SetBool("bIsInTutorial", true);
    }

    // Update is called once per frame
    void Update()
    {
        tutorialHands.SetActive(bIsInTutorial);
        if (numberSheepsOnScene == 0) {
            // bHasSpawned stays false until endTutorial finishes its delay. Clearing bIsInTutorial
            // first keeps this branch from starting endTutorial again while the counter sits at 0
            // during that wait.
            if (bIsInTutorial && !bHasSpawned) {
                bIsInTutorial = false;
                StartCoroutine(this.endTutorial());
            } else {
                if (bHasSpawned && !bAlreadyEndedLevel) {
                    StartCoroutine(this.endLevel());
                    // The counter stays at 0 after the level ends, so this flag keeps endLevel
                    // from starting again on later frames.
                    bAlreadyEndedLevel = true;
                }
            }
        }
    }
    IEnumerator endLevel() {
        Timer.stopTimer();
        // The int product 100*score is divided by the float maxScore and then truncated: a score
        // of 5 with maxScore 6 gives 83.33, stored as 83.
        SavePref.SaveUserGameData(GameController.selectedUser, GameController.selectedGame, difficulty, ScoreManager.score, ScoreManager.erros, (int) ((100 * ScoreManager.score/ScoreManager.maxScore)), ScoreManager.amountCoins, Timer.gameTime);
        // Started after SaveUserGameData so requestBody already holds this match.
        StartCoroutine(SavePref.SendMetricas());
        Timer.resetTimer();
        SavePref.SetGameConcluded(GameController.selectedUser, difficulty);
        yield return new WaitForSeconds(5f);
        HUDController.endLevel(difficulty);
    }

    /// <summary>
    /// Picks random points until one is at least 1.75 units from every existing Sheep, with no
    /// limit on attempts. Sheep spawned earlier in the loop count too, because Instantiate adds
    /// them to the scene at once.
    /// </summary>
    private void spawnSheepsOfType(int numberSheeps, int sheepType) {
        for (int i = 0; i < numberSheeps; i++) {
            float sheepX = 0, sheepY = 0;
            Vector2 pos = new Vector2();
            bool bPositionIsOkay = false;
            while(!bPositionIsOkay) {
                bPositionIsOkay = true;
                sheepX = UnityEngine.Random.Range(this.spawnXmin, this.spawnXmax);
                sheepY = UnityEngine.Random.Range(this.spawnYmin, this.spawnYmax);
                pos = new Vector2(sheepX, sheepY);
                foreach (GameObject go in GameObject.FindObjectsOfType<GameObject>()) {
                    if (go.GetComponent<Sheep>() != null) {
                        if (Mathf.Abs(Vector2.Distance(pos, go.transform.position)) < 1.75f) {
                            bPositionIsOkay = false;
                        }
                    }
                }
            }
            GameObject actSheep = Instantiate(sheepPrefab, pos, Quaternion.identity);
            // sheepType indexes both arrays, so sheepTags and sheepSprites must line up, and
            // difficulty 3 needs at least three entries in each.
            actSheep.GetComponent<Sheep>().setSheep(sheepTags[sheepType], sheepSprites[sheepType]);
        }
    }

    /// <summary>
    /// Hint for a wrong pick. It plays the "different" clip, then after its length plus 1 s it
    /// highlights the selected sheep and one of its matches during the highlight clip, and finally
    /// clears both and the selection. At least two objects must carry the selected tag, or the
    /// index below fails. bHighlightedSheeps makes the next matching pair score nothing.
    /// </summary>
    public static IEnumerator showEqualSheeps() {
        float audioTime = SoundController.PlayOvelhasDiferentesAudio();
        SheepLevel.bHighlightedSheeps = true;
        GameObject[] allSheeps = GameObject.FindGameObjectsWithTag(selectedSheep.gameObject.tag);
        // Takes whichever of the first two tagged objects is not the selected sheep.
        Sheep sheep = (allSheeps[0] == selectedSheep.gameObject ? allSheeps[1] : allSheeps[0]).GetComponent<Sheep>();
        // Kept apart from selectedSheep, which a press during the audio clears or destroys.
        Sheep selected = selectedSheep;
        // Selection is turned off during the first clip so only the pair flashes later.
        selectedSheep.bSelected = false;
        yield return new WaitForSeconds(audioTime+1f);
        selected.bSelected = true;
        sheep.bSelected = true;
        audioTime = SoundController.PlayDestaqueOvelhasAudio();
        yield return new WaitForSeconds(audioTime);
        selected.bSelected = false;
        sheep.bSelected = false;
        SheepLevel.selectedSheep = null;
    }

    private IEnumerator endTutorial() {
        animTutorial.SetBool("bIsInTutorial", false);
        yield return new WaitForSeconds(SoundController.PlayFinishTutorialAudio() + 1f);
        switch (difficulty) {
            case 1:
                this.spawnSheepsOfType(8, 0);
                // Sets the counter to the number of sheep just spawned (8, 12 or 18). Any other
                // difficulty spawns nothing, so the counter stays 0 and the level ends on the next
                // frame.
                SheepLevel.numberSheepsOnScene = 8;
            break;
            case 2:
                this.spawnSheepsOfType(6, 0);
                this.spawnSheepsOfType(6, 1);
                SheepLevel.numberSheepsOnScene = 12;
            break;
            case 3:
                this.spawnSheepsOfType(6, 0);
                this.spawnSheepsOfType(6, 1);
                this.spawnSheepsOfType(6, 2);
                SheepLevel.numberSheepsOnScene = 18;
            break;
        }
        bHasSpawned = true;
    }


}
