using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Dims the skull icons at or past the current health.
/// </summary>
public class HealthUI : MonoBehaviour
{
    // Array of RawImages representing the health skulls
    public RawImage[] healthImages;

    // Method to update the health UI based on the current health
    public void UpdateHealthUI(int currentHealth)
    {
        // Loop through all health skulls
        for (int i = 0; i < healthImages.Length; i++)
        {
            // If the index is less than currentHealth, make the image fully visible
            Color color = healthImages[i].color;
            // Example: 3 health with 5 images gives alphas 1, 1, 1, 0.3, 0.3. Zero or negative
            // dims all.
            color.a = (i < currentHealth) ? 1f : 0.3f;  // Semi-transparent for lost health
            healthImages[i].color = color;
        }
    }
}
