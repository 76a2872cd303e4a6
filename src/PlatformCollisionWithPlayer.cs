using UnityEngine;

/// <summary>
/// Parents the player to this platform while they touch, so the player moves with it.
/// </summary>
public class PlatformCollisionWithPlayer : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            collision.transform.SetParent(transform); // This makes the player a child of the platform
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Detaches to the scene root on any exit, even if the player was parented to something
            // else.
            collision.transform.SetParent(null); // Player is no longer a child of the platform
        }
    }
}
