/*
 * Drives the animal Animator from DeliverItemLevel.askedTag: on a change it sets CurrentAnimal to
 * 0, waits one second, then sets it to the new askedTag.
 */
using System.Collections;
using UnityEngine;

public class FeedingAnimalsAnimationManager : MonoBehaviour
{
    Animator animator;
    DeliverItemLevel level;
    private int currentIndex;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        level = GetComponent<DeliverItemLevel>();

        currentIndex = level.askedTag;

        // Begins on animal 1 whatever the initial askedTag is.
        animator.SetInteger("CurrentAnimal", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (level.askedTag != currentIndex)
        {
            StartCoroutine(changeAnimals());
        }
    }

    IEnumerator changeAnimals()
    {
        animator.SetInteger("CurrentAnimal", 0);

        yield return new WaitForSeconds(1f);

        currentIndex = level.askedTag;

        animator.SetInteger("CurrentAnimal", currentIndex);
    }
}
