/*
 * Handles clicks on sheep for a pairing game, sharing the current pick through
 * SheepLevel.selectedSheep. The first click selects a sheep and a second click on the same one
 * deselects it. A click on another sheep with the same tag removes both, while a different tag
 * counts an error and starts SheepLevel's hint. Each destroyed sheep lowers SheepLevel's counter.
 */
using UnityEngine;

public class Sheep : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private string tag;
    public bool bSelected;
    private Animator animator;

    public GameObject tutorialMao;

    private void Awake() {
        this.spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        this.animator = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The selection animation follows bSelected every frame, including changes made by
        // showEqualSheeps.
        animator.SetBool("bSelected", bSelected);
        if (tutorialMao) {
            // The hand hint shows only while this sheep is unselected and no instruction audio is
            // playing.
            tutorialMao.SetActive(!bSelected && !SheepLevel.bIsTalking);
        }
    }

    public void setSheep(string tag, Sprite sprite) {
        this.spriteRenderer.sprite = sprite;
        this.gameObject.tag = tag;
        this.tag = tag;
    }

    private void OnMouseDown()
    {
        if (!HUDController.bIsPaused) {
            if (!SheepLevel.selectedSheep) {
                SheepLevel.selectedSheep = this;
                bSelected = true;
            } else if(SheepLevel.selectedSheep.gameObject.tag == this.gameObject.tag && SheepLevel.selectedSheep.gameObject != this.gameObject) {            
                if (!SheepLevel.bIsInTutorial) {
                    SoundController.PlayOvelhasIguaisAudio();
                }
                // A pair earns 1 point and 5 coins only outside the tutorial. A pair found while a
                // hint is active earns nothing and clears the hint flag instead.
                if (!SheepLevel.bIsInTutorial && !SheepLevel.bHighlightedSheeps) {
                    ScoreManager.updateScore(1, 5);
                } else {
                    if (SheepLevel.bHighlightedSheeps) {
                        SheepLevel.bHighlightedSheeps = false;
                    }
                }
                Destroy(SheepLevel.selectedSheep.gameObject);
                // This sheep goes 0.1 s after the first one. Each destruction lowers
                // numberSheepsOnScene, so a pair lowers it by two.
                Destroy(this.gameObject, 0.1f);
            } else {
                if (SheepLevel.selectedSheep.gameObject == this.gameObject) {
                    SheepLevel.selectedSheep = null;
                    bSelected = false;
                }
                else {
                    ScoreManager.registerError();
                    // The coroutine runs on this sheep, so it stops if this sheep is destroyed
                    // before it ends.
                    StartCoroutine(SheepLevel.showEqualSheeps());
                }
            }
        }
        
    }

    void OnDestroy()
    {
        SheepLevel.numberSheepsOnScene--;
    }
}
