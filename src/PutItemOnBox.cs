/*
 * Lets a dragged item be dropped on a box: on release, each "Box"-tagged object within
 * distanceToDrop gets checkAnswer, and the item returns to where it started. After
 * sendToCorrectPlace, Update slides the item to correctPlace with its first child shown and
 * destroys it on arrival.
 */
using UnityEngine;

public class PutItemOnBox : MonoBehaviour
{
    public float distanceToDrop = 1f;

    private Vector2 originalPosition;
    public Transform correctPlace;
    public GameObject[] blocks;

    private Drag dragComponent;
    private bool bGoingToRightPlace;

    private GameObject mao;

    // Start is called before the first frame update
    void Start()
    {
        dragComponent = GetComponent<Drag>();
        originalPosition = transform.position;
        mao = transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        mao.SetActive(bGoingToRightPlace);
        
        if (bGoingToRightPlace)
        {
            // The item moves at 5 units per second and is destroyed once it is within 0.1 units of
            // correctPlace.
            if (Mathf.Abs(Vector2.Distance(transform.position, correctPlace.position)) >= 0.1f)
            {
                transform.position = Vector2.MoveTowards(transform.position, correctPlace.position, 5 * Time.deltaTime);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnMouseDown()
    {
        // From three errors on, pressing the item shows every object in blocks until the mouse is
        // released.
        if (ScoreManager.erros >= 3)
        {
            foreach(GameObject item in blocks)
            {
                item.SetActive(true);
            }
        }
    }

    private void OnMouseUp()
    {
        dragComponent.drag = false;

        foreach (GameObject item in blocks)
        {
            item.SetActive(false);
        }

        foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Box"))
        {
            if (Mathf.Abs(Vector2.Distance(transform.position, gameObject.transform.position)) <= distanceToDrop)
            {
                gameObject.GetComponent<Box>().checkAnswer(this.gameObject);
            }
        }
        // The reset comes after checkAnswer, so an item sent to its correct place starts its slide
        // from originalPosition.
        transform.position = originalPosition;
    }

    public void sendToCorrectPlace()
    {
        bGoingToRightPlace = true;
        // Disabling the collider stops further mouse presses and releases on the item.
        GetComponent<BoxCollider2D>().enabled = false;
    }
}
