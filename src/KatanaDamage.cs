using UnityEngine;

/// <summary>
/// Hurts enemies touching the blade while KatanaSwing reports a swing.
/// </summary>
public class KatanaDamage : MonoBehaviour
{
    public int damage = 10;
    /// <summary>
    /// KatanaSwing must be on the same GameObject, or no damage is ever dealt.
    /// </summary>
    private KatanaSwing katanaSwing;
    private EnemyHealth enemyHealth;
    void Start()
    {
        katanaSwing = GetComponent<KatanaSwing>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Provera da li je tag "Enemy" već prisutan da bi se izbegao problem sa BoxCollider2D komponentom
        if (collision.CompareTag("Enemy"))
        {
            // The last enemy entered is cached; with overlapping enemies the field holds only one.
            enemyHealth = collision.GetComponent<EnemyHealth>();
        }
        else
        {
            return;
        }

        if (katanaSwing != null && katanaSwing.isSwinging && enemyHealth != null)
        {
            enemyHealth.TakeDamage(damage);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            enemyHealth = collision.GetComponent<EnemyHealth>();
        }
        else
        {
            return;
        }

        // Proveri da li je neprijatelj prisutan i svakog frame-a dok traje zamah daj Damage
        if (katanaSwing != null && katanaSwing.isSwinging && enemyHealth != null)
        {
            // Deals damage on every physics step the enemy stays in contact during the swing, on
            // top of the hit on entry, so total damage depends on swing length and the fixed
            // timestep.
            enemyHealth.TakeDamage(damage);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            enemyHealth = null;
        }

    }
}
