/*
 * Polls the shared activation state each frame and tints this sprite light green once the point
 * named by pointName has been activated.
 */
using UnityEngine;

public class ActivationListener : MonoBehaviour
{

    public string pointName;    
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (ActivationManager.isPointActivated(pointName))
        {
            spriteRenderer.color = new Color(0.5f, 1f, 0.5f);
        }
    }
}
