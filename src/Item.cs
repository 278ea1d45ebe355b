/*
 * Marks an item as placed in the right box, set to true when it starts.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    #region Properties
    [Header("Propriedades")]
    [Space]
    public bool wasPlacedAtRightBox;
    #endregion

    private void Start()
    {
        wasPlacedAtRightBox = true;
    }
}
