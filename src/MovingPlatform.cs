/*
 * Moves a Rigidbody2D back and forth between two points at constant speed, carrying the player by
 * parenting it while they touch.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Transform pointA;
    public Transform pointB;
    public float speed = 2f;
    Vector3 targetPos;
    Rigidbody2D rb;
    Vector2 moveDirection;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        targetPos = pointB.position;
        CalculateDirection();
    }

    void FixedUpdate()
    {
        rb.linearVelocity = moveDirection * speed;

        // Check if close to target
        if (Vector2.Distance(transform.position, targetPos) < 0.05f)
        {
            // Within 0.05 units of the target, it switches to the other point and re-aims from
            // where the platform actually is, not from the old target.
            targetPos = (targetPos == pointA.position) ? pointB.position : pointA.position;
            CalculateDirection();
        }
    }

    void CalculateDirection()
    {
        moveDirection = (targetPos - transform.position).normalized;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Parenting makes the player's transform follow the platform's movement.
            collision.transform.SetParent(transform);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            collision.transform.SetParent(null);
        }
    }
}
