/*
 * Stores its own Rigidbody2D and SpriteRenderer when the object starts.
 */
using UnityEngine;

public class SpriteFlip: MonoBehaviour
{
    Rigidbody2D rb;
    SpriteRenderer spriteRenderer;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
    }
}
