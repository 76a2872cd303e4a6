/*
 * Lets the player activate this point once by standing within activationRange and pressing Submit.
 * Activation recolors the two circle sprites, plays a sound and reports pointName to
 * ActivationManager.
 */
using UnityEngine;

public class ActivationPoint : MonoBehaviour
{
    public GameObject circleDark;
    public GameObject circleLight;
    public Color darkGreenColor = new Color(0f, 0.5f, 0f);
    public Color lightGreenColor = new Color(0.5f, 1f, 0.5f);
    public float activationRange = 2f;
    private bool isActivated = false;

    public string pointName;

    public AudioSource audioSource;

    private void Update()
    {
        // After the first activation the point stops checking, so it never reports the same name
        // twice.
        if (isActivated) return;

        GameObject player = GameObject.FindWithTag("Player");
        // The distance must be strictly below activationRange: with the default of 2, a player
        // exactly 2 units away does not count.
        if (player != null && Vector2.Distance(player.transform.position, transform.position) < activationRange)
        {
            if (Input.GetButtonDown("Submit"))
            {
                ActivatePoint();
            }
        }
    }

    private void ActivatePoint()
    {
        if (circleDark != null)
        {
            SpriteRenderer darkSprite = circleDark.GetComponent<SpriteRenderer>();
            if (darkSprite != null)
            {
                darkSprite.color = darkGreenColor;
            }
        }

        if (circleLight != null)
        {
            SpriteRenderer lightSprite = circleLight.GetComponent<SpriteRenderer>();
            if (lightSprite != null)
            {
                lightSprite.color = lightGreenColor;
            }
        }

        // Set before reporting so the next frame's early return takes effect.
        isActivated = true;
        audioSource.Play();
        ActivationManager.IncrementActivatedCount(pointName);
    }
}
