/*
 * Each frame, checks whether the first touch has just begun, raycasts at its world point and
 * handles a hit on an object whose tag contains "Enemy", but only while gameController.tapControl
 * is false. Tutorial enemies show tutorial speech and run CatchTutorial; others add spawn time,
 * show speech for 3 seconds, may score and run Catch.
 */
using UnityEngine;

public class TapDetector : MonoBehaviour {
    GameController gameController;
    Enemy enemy;
    UIController uiController;
    MouseSpawner mouseSpawner;
    void Start() {
        gameController = FindObjectOfType<GameController>();
        enemy = GetComponent<Enemy>();
        uiController = FindObjectOfType<UIController>();
        mouseSpawner = FindObjectOfType<MouseSpawner>();
    }

    void Update() {
        DetectTap();
    }

    void DetectTap() {
        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                // A zero direction makes this a point test: it only hits colliders overlapping the
                // touched world position.
                RaycastHit2D hit = Physics2D.Raycast(
                    Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);

                if (hit.collider != null)
                    TapObject(hit);
            }
        }
    }

    void TapObject(RaycastHit2D hit) {
        string tag = hit.collider.gameObject.tag;

        if (tag.Contains("Enemy") && !gameController.tapControl) {
            // Set before the catch starts, so further enemy taps are ignored while it stays true.
            gameController.tapControl = true;

            if (tag.Contains("Tutorial")) {
                uiController.ShowTutorialSpeetch();
                StartCoroutine(hit.collider.gameObject.GetComponent<Enemy>().CatchTutorial());
            } else {
                mouseSpawner.addSecondsToClick();
                uiController.ShowSpeetchCanva(3f);

                // True if spawnTest is off or the tag exactly equals targetTag; this one result
                // decides scoring and both Catch arguments.
                bool catchCondition = (!MouseSpawner.spawnTest || tag == MouseSpawner.targetTag);
                if (catchCondition) {
                    ScoreManager.updateScore(1, 5);
                }
                StartCoroutine(hit.collider.gameObject.GetComponent<Enemy>().Catch(catchCondition, catchCondition));
            }
        }
    }
}
