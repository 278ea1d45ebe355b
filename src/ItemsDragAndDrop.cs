/*
 * Lets the player drag an item with the mouse and drop it on a target box, sending it back to its
 * start position on a wrong drop. While the item is held, block symbols and their animations show,
 * and in tutorial mode a hand cursor hides. When the item is released, the symbols hide again and
 * the hand may reappear. The drop is judged only by the name of the collider found straight below
 * the item.
 */
using UnityEngine;

public class ItemsDragAndDrop : MonoBehaviour
{
	private Vector3 screenPoint;
    private Vector3 offset;

    private Vector3 startPosition;

    [SerializeField] //Mão
    private GameObject cursor;
    [SerializeField] //Array de Bloqueadores para o Drag Drop base
    private GameObject[] blockSymbol;
    [SerializeField] //Determinar se é Tutorial, caso seja não inicia os itens do Tutorial desativados
    private bool isTutorial;

    public string caixaDestino;

    void Start()
    {
        // The position at start is the only place a rejected drop returns the item to.
        startPosition = transform.position;
        InitializeBlockAnimatons();
        
        // This lookup replaces any cursor set in the Inspector; if there is no "Mao" child, cursor
        // ends up null and every hand step below is skipped.
        cursor = transform.Find("Mao")?.gameObject;
		if (!isTutorial)
		{
			if(cursor)
			{
				cursor.SetActive(false); //Desativando a mão
			}
			
			// Outside the tutorial the item's own Animator is switched off, so items never blink
			// as a hint.
			Animator blinkItemGlow = this.transform.GetComponent<Animator>();
            if(blinkItemGlow)
            {
                blinkItemGlow.enabled = false;
            }
		}
    }

    private void InitializeBlockAnimatons()
    {
        // Symbols start hidden with their animations stopped, and they appear only while the item
        // is held.
        if (blockSymbol.Length != 0)
        {
            foreach (GameObject symbol in blockSymbol)
            {
                symbol.SetActive(false);
                symbol.GetComponent<Animator>().enabled = false;
            } 
        }
    }

    public void OnMouseDown()
    {
        screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // Keeps the gap between the item and the grab point at the item's own screen depth, so the
        // item doesn't jump to center on the pointer when dragging starts.
        offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

        if (blockSymbol.Length != 0)
        {
            blockSymbol[0].SetActive(true);
            blockSymbol[0].GetComponent<Animator>().enabled = true;
        }
        
        //Desativar Mão caso seja Tutorial
        if (isTutorial && cursor)
        {
            cursor.SetActive(false);
            if (cursor.GetComponent<Animator>())
            {
                cursor.GetComponent<Animator>().enabled = false;
            }
        }

        //Aprsentando Animação no Segundo objeto ao clicar caso seja Diferente
        if (blockSymbol.Length > 1)
        {
            // The second symbol shows only for items tagged Item1Diff or Item2Diff, and only when
            // at least two symbols are set.
            if (transform.CompareTag("Item2Diff") || transform.CompareTag("Item1Diff"))
            {
                blockSymbol[1].SetActive(true);
                blockSymbol[1].GetComponent<Animator>().enabled = true;
            }
        }
    }

    void OnMouseDrag()
    {
        // Uses the depth saved on press, so the item moves in a plane parallel to the screen at
        // its original distance.
        Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint) + offset;
        transform.position = cursorPosition;
    }

    private void OnMouseUp()
    {
        RaycastHit hit;

        //Desbloqueando Símbolos
        if (blockSymbol.Length != 0)
        {
            foreach (GameObject symbol in blockSymbol)
            {
                symbol.SetActive(false);
                symbol.GetComponent<Animator>().enabled = false;
            }
        }

        if (isTutorial && cursor)
        {
            // The hand comes back after an Item2Target is released, or after an Item1Target is
            // released once L1GameController.item2Distroyed is set.
            if((transform.tag == "Item1Target" && L1GameController.item2Distroyed) || transform.tag == "Item2Target")
            {
                cursor?.SetActive(true);
                if (cursor.GetComponent<Animator>())
                {
                    cursor.GetComponent<Animator>().enabled = true;
                }
            }
        }

        // Casts straight down from the item's position. The item stays where it was dropped only
        // if the first collider hit is named exactly like caixaDestino; hitting another collider,
        // or nothing at all, puts it back at startPosition.
        if (Physics.Raycast(transform.position, Vector3.down, out hit))
        {
            if (hit.collider == null || hit.collider.name != caixaDestino)
            {
                transform.position = startPosition;
            }
        }
        else
        {
            transform.position = startPosition;
        }
    }
}
