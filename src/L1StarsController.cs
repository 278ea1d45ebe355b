/*
 * Shows the level result as three star images, taken from L1GameController.StarsAmount once the
 * static FinishLevel flag is true. L1UIController.ChangePanel sets StarsAmount to 3 * score / 6
 * with integer division; a score of 4, for example, gives 12 / 6 = 2 stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class L1StarsController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] stars;
    [SerializeField]
    private Sprite starEmpty;
    [SerializeField]
    private Sprite starFull;
    private L1GameController gameController;

    void Start()
    {
        gameController = FindObjectOfType<L1GameController>();
    }

    void Update()
    {
        // Runs every frame after the flag is set, so a star count that arrives a frame later still
        // gets shown. Counts 1 to 3 fill that many stars from the left, and any other value, 0
        // included, shows all three empty.
        if (L1GameController.FinishLevel == true)
        {
            if (gameController.StarsAmount == 1)
            {
                stars[0].GetComponent<Image>().sprite = starFull;
                stars[1].GetComponent<Image>().sprite = starEmpty;
                stars[2].GetComponent<Image>().sprite = starEmpty;
            }
            else if (gameController.StarsAmount == 2)
            {
                stars[0].GetComponent<Image>().sprite = starFull;
                stars[1].GetComponent<Image>().sprite = starFull;
                stars[2].GetComponent<Image>().sprite = starEmpty;
            }
            else if (gameController.StarsAmount == 3)
            {
                stars[0].GetComponent<Image>().sprite = starFull;
                stars[1].GetComponent<Image>().sprite = starFull;
                stars[2].GetComponent<Image>().sprite = starFull;
            }
            else
            {
                stars[0].GetComponent<Image>().sprite = starEmpty;
                stars[1].GetComponent<Image>().sprite = starEmpty;
                stars[2].GetComponent<Image>().sprite = starEmpty;
            }
        }
    }
}
