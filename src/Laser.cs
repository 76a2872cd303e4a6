/*
 * Handles a laser's collisions. Hits on destroyOnLayers damage a PlayerHealth if present and
 * remove the laser; hits tagged Ground or Wall remove it without damage; anything else leaves it
 * in play.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    [SerializeField] private LayerMask destroyOnLayers;
    [SerializeField] private int damage = 1;

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Tests the layer's bit in the mask: layer 8 is bit 256.
        if (((1 << collision.gameObject.layer) & destroyOnLayers) != 0)
        {
            PlayerHealth playerHealth = collision.gameObject.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                playerHealth.TakeDamage(damage);
            }

            Destroy(gameObject); 
        }
        else if (collision.gameObject.CompareTag("Ground") || collision.gameObject.CompareTag("Wall"))
        {
            Destroy(gameObject);
        }
    }
}
