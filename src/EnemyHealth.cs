/*
 * Tracks hit points for an enemy. TakeDamage subtracts; while health remains, the sprite flashes
 * damageColor for flashDuration, and the object is destroyed once health reaches zero or below.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int health = 50;
    public Color damageColor = Color.red;
    public float flashDuration = 0.2f;

    private SpriteRenderer spriteRenderer;
    private Color originalColor;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            originalColor = spriteRenderer.color; 
        }
    }

    public void TakeDamage(int damage)
    {
        // With 50 health, a 20 hit leaves 30 and flashes; a further 30 brings it to 0 and destroys
        // it.
        health -= damage;

        if (health <= 0)
        {
            Die(); 
        }
        else
        {
            ShowDamageEffect();
        }
    }

    private void ShowDamageEffect()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = damageColor;
            // Restores the color captured at Start, not the color at the time of the hit.
            Invoke(nameof(RestoreOriginalColor), flashDuration);
        }
    }

    private void RestoreOriginalColor()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = originalColor;
        }
    }

    private void Die()
    {
        Destroy(gameObject);
    }
}
