using UnityEngine;

public class DropTrigger : MonoBehaviour
{
    private GameController gameController;

    private void Start()
    {
        gameController = FindObjectOfType<GameController>();
    }

    /// <summary>
    /// On a CircleTarget hit, sets circleHit, translates this object by the world offset to the
    /// target and ends its drag, so it stays there.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.CompareTag("CircleTarget"))
        {
            Debug.Log("hit");
            gameController.circleHit = true;
            Vector2 distance =
                target.gameObject.transform.position - transform.position;
            transform.Translate(distance);
            if (GetComponent<Drag>()) GetComponent<Drag>().drag = false;
        }
    }
}
