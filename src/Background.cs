/*
 * Stretches the background sprite once at start so it exactly fills the main orthographic camera's
 * view on both axes.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer background = GetComponentInChildren<SpriteRenderer>();
        Vector3 localScale = GetComponentInChildren<Transform>().transform.localScale;
        float width = background.bounds.size.x;
        float height = background.bounds.size.y;
        float worldScreenHeight = Camera.main.orthographicSize * 2;
        // Visible width is height times the screen aspect: orthographicSize 5 on 1920x1080 gives
        // height 10 and width 10 / 1080 * 1920 ≈ 17.78.
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        localScale.x = worldScreenWidth / width;
        localScale.y = worldScreenHeight / height;
        transform.localScale = localScale;
    }
}
