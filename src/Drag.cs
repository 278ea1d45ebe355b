using UnityEngine;

/// <summary>
/// Once pressed, the object follows the pointer every frame, until DropTrigger sets drag back to
/// false on its target.
/// </summary>
public class Drag : MonoBehaviour
{
    public bool drag;

    void Start()
    {
        
    }

    void OnMouseDown()
    {
        drag = true;       
    }

    void Update()
    {
        if(drag)
        {
            // Moves by the offset from the current position, which places the object under the
            // pointer.
            Vector2 moveLoc = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
            transform.Translate(moveLoc);
        }
    }
}
