/*
 * Moves an object away and destroys it. Start records the target Transform's position. Animate
 * shows an optional Mao child and picks a random duration between the min and max.
 */
using System.Collections;
using UnityEngine;

public class GenericAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    [SerializeField, Range(0.0f, 5.0f)]
    private float minAnimationDuration = 1f;

    [SerializeField, Range(0.0f, 8.0f)]
    private float maxAnimationDuration = 3f;
    private Vector3 outOfScenePosition;

    void Start()
    {
        outOfScenePosition = target.position;
    }

    public void Animate()
    {
        float timeToMove = Random.Range(minAnimationDuration, maxAnimationDuration);

        // show animal's hand, situation when the animal gets the food
        Transform hand = transform.Find("Mao");

        if(hand != null)
        {
            hand.gameObject.SetActive(true);
        }

        StartCoroutine(MoveAndDestroy(outOfScenePosition, timeToMove));
    }

    private IEnumerator MoveAndDestroy(Vector3 targetPos, float duration)
    {
        Vector3 startPos = transform.position;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // t is the fraction of the duration elapsed: 0.5 s into a 2 s move puts the object a
            // quarter of the way along.
            float t = Mathf.Clamp01(elapsed / duration);
            transform.position = Vector3.Lerp(startPos, targetPos, t);
            yield return null;
        }
        // Snaps to the exact end point before destroying, since the last frame may stop short.
        transform.position = targetPos;
        Destroy(gameObject);
    }
}
