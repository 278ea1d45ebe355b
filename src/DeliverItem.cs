/*
 * On mouse release, stops the drag and hands the item to the target level if it lies within
 * distanceToDrop world units of it. The item then snaps back to its start position in every case.
 */
using UnityEngine;

public class DeliverItem : MonoBehaviour
{
    private Vector2 originalPosition;
    public DeliverItemLevel target;
    public float distanceToDrop = 5.0f;
    private Drag dragComponent;
    // Start is called before the first frame update
    void Start()
    {
        dragComponent = GetComponent<Drag>();
        // The home position is captured once, here.
        originalPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseUp()
    {
        dragComponent.drag = false;
        Debug.Log(Mathf.Abs(Vector2.Distance(transform.position, target.transform.position)).ToString());
        // Vector2.Distance ignores z, so only the x/y gap counts; the distance is never negative.
        if (Mathf.Abs(Vector2.Distance(transform.position, target.transform.position)) <= distanceToDrop)
        {
            target.checkObjectTag(gameObject);
        }
        transform.position = originalPosition;
    }
}
