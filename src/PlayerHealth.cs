using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal; // For Universal RP (if you’re using it)

/// <summary>
/// Tracks health, a damage flash with short invincibility, a red vignette that fades and a scene
/// restart on death.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    [Header("Health Settings")]
    public int maxHealth = 5;

    [Header("Animator")]
    public Animator healthAnimator;

    // The skull row that shows the current health.
    public HealthUI healthUI;

    private int currentHealth;

    [Header("Visual Feedback")]
    public float flashDuration = 0.1f;  // How long the flash lasts
    public int flashCount = 3;          // How many times the player flashes when taking damage
    private bool isInvincible = false;  // Prevents taking damage during invincibility
    private SpriteRenderer spriteRenderer;

    private void Start()
    {
        currentHealth = maxHealth;
        spriteRenderer = GetComponent<SpriteRenderer>();


        UpdateHealthAnimator();

        // Try to get the Vignette from your volume profile
        if (postProcessVolume.profile.TryGet(out vignette))
        {
            // Start with intensity at 0
            currentIntensity = 0f;
            vignette.intensity.Override(currentIntensity);
        }

    }

    public int getCurrentHealth()
    {
        return currentHealth;
    }

    void Update()
    {
        // Checked every frame, so Die and the scene fade are called again each frame until the
        // scene changes.
        if (currentHealth <= 0)
        {
            Die();
        }

        // Fade the vignette back over time
        if (vignette != null && currentIntensity > 0f)
        {
            currentIntensity = Mathf.MoveTowards(currentIntensity, 0f, fadeSpeed * Time.deltaTime);
            vignette.intensity.Override(currentIntensity);
        }
    }

    public void TakeDamage(int damage)
    {
        // Hits within one second of the last one are ignored entirely, including the vignette.
        if (isInvincible) return; // Ignore damage if player is invincible

        // Flash red when taking damage
        currentIntensity = hitVignetteIntensity;
        if (vignette != null)
        {
            vignette.intensity.Override(currentIntensity);
        }

        // Health is not clamped, so it can go below zero.
        currentHealth -= damage;
        Debug.Log("Player Health: " + currentHealth);

        // Update the health UI
        UpdateHealthAnimator();

        if (currentHealth <= 0)
        {
            Die();
        }
        else
        {
            StartCoroutine(DamageFlash());
            // Example: with defaults the flash lasts 3 × 2 × 0.1 = 0.6 seconds inside the 1 second
            // invincibility.
            StartCoroutine(InvincibilityTimer(1f)); // 1 second invincibility
        }
    }

    private IEnumerator DamageFlash()
    {
        // Flash effect for the player
        for (int i = 0; i < flashCount; i++)
        {
            spriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);  // Semi-transparent
            // WaitForSeconds uses scaled time, so these pause with timeScale 0.
            yield return new WaitForSeconds(flashDuration);
            spriteRenderer.color = Color.white;  // Fully visible
            yield return new WaitForSeconds(flashDuration);
        }
    }

    private IEnumerator InvincibilityTimer(float duration)
    {
        isInvincible = true;
        yield return new WaitForSeconds(duration);
        isInvincible = false; // Player can take damage again
    }

    private void Die()
    {
        string sceneName = SceneManager.GetActiveScene().name;

        // Needs a SceneFader on this GameObject; restarts the current scene by name.
        GetComponent<SceneFader>().FadeToScene(sceneName);
    }

    void UpdateHealthAnimator()
    {
        // The Animator needs a float parameter "Health".
        healthAnimator.SetFloat("Health", currentHealth);
        healthUI.UpdateHealthUI(currentHealth);
    }
    

    // Reference to the Volume in your scene (assign in Inspector)
    public Volume postProcessVolume;

    // How much to increase the vignette on damage
    public float hitVignetteIntensity = 0.4f;

    // How quickly the vignette intensity fades back
    public float fadeSpeed = 1.0f;

    private Vignette vignette;
    private float currentIntensity;
}
