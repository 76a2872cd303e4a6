/*
 * Keeps this arrow on a circle of arrowRadius around the player, on the side facing the target
 * enemy. It does nothing until SetTarget supplies both transforms.
 */
using UnityEngine;

public class ArrowIndicator : MonoBehaviour
{

    private Transform targetEnemy;
    private Transform player;
    private float arrowRadius;

    public void SetTarget(Transform enemy, Transform playerTransform, float radius)
    {
        targetEnemy = enemy;
        player = playerTransform;
        arrowRadius = radius;
    }

    void Update()
    {
        if (player != null && targetEnemy != null)
        {
            Vector2 direction = (targetEnemy.position - player.position).normalized;
            transform.position = (Vector2)player.position + direction * arrowRadius;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // Subtracting 90 degrees turns the sprite's up axis toward the enemy: an enemy
            // straight to the right gives atan2 0 and a rotation of -90.
            transform.rotation = Quaternion.Euler(0, 0, angle - 90f);
        }
    }
}
