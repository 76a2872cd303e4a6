using UnityEngine;

/// <summary>
/// Rotates the katana between originalRotation and ±swingAngle: forward to the target, then back,
/// and the dash path overrides the normal swing.
/// </summary>
public class KatanaSwing : MonoBehaviour
{
    public float swingAngle = 45f; // Maximum swing angle
    public float swingSpeed = 300f; // Speed of the swing (degrees per second)
    public bool isSwinging = false; // Track if katana is swinging
    private Quaternion originalRotation; // Original rotation of the katana
    private Quaternion targetRotation; // Target rotation for the swing
    private bool swingingBack = false; // Track if the katana is swinging back
    private float returnProgress = 0f; // Progress of the swing back
    private bool isDashing = false; // Track if we're currently dashing
    private bool dashUpward = false; // Track dash direction
    private bool currentlyDashing = false; // Track if we're in the middle of a dash action

    public AudioSource katanaSound;
    private bool hasPlayedSound = false; // Track if the sound has played once

    public Animator katanaAnimator;

    private float input;
    /// <summary>
    /// Starts facing right, and a zero axis keeps the last direction for the animation.
    /// </summary>
    private float lastRememberedInput = 1f;

    void Start()
    {
        originalRotation = transform.localRotation; // Save the original rotation
        targetRotation = originalRotation * Quaternion.Euler(0, 0, -swingAngle); // Initial swing target
    }

    void Update()
    {

        input = Input.GetAxisRaw("Horizontal");

        if (input != 0)
        {
            lastRememberedInput = input;
        }

        if (currentlyDashing) 
        {
            dashWhenSettingDashState();
            return;  
        }
            setSwingStateAnimation(isSwinging);





        // Start swing only if the katana is not already swinging
        if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2"))
        {   
            // No swing or sound before the katana is picked up.
            if(PickupKatana.hasKatana) {
            if (!isSwinging)
            {
                // Only allow starting a new swing if the previous swing is completed
                if (!swingingBack || returnProgress >= 0.7f)
                {
                    isSwinging = true;  // Swing forward
                    swingingBack = false;  // Stop swinging back
                    hasPlayedSound = false;  // Allow the sound to play again for the next swing

                             
                    targetRotation = originalRotation * Quaternion.Euler(0, 0, swingAngle);
                    // This second assignment wins, so a normal swing always goes to -swingAngle.
                    targetRotation = originalRotation * Quaternion.Euler(0, 0, -swingAngle);
                }
            }    
            // Play sound only once at the start of the swing
            if (!hasPlayedSound)
            {
                katanaSound.Play();
                hasPlayedSound = true;  // Mark sound as played
            }
            }
        }

        // Handle swinging
        if (isSwinging)
        {
            // At 300 degrees per second, a 45 degree swing takes about 0.15 seconds each way.
            transform.localRotation = Quaternion.RotateTowards(
                transform.localRotation,
                targetRotation,
                swingSpeed * Time.deltaTime
            );

            // Check if the swing has reached the target
            if (Quaternion.Angle(transform.localRotation, targetRotation) < 0.1f)
            {
                // Switch to swing back
                isSwinging = false;
                swingingBack = true;
                returnProgress = 0f;
            }
        }
        // Handle swinging back
        else if (swingingBack)
        {
            transform.localRotation = Quaternion.RotateTowards(
                transform.localRotation,
                originalRotation,
                swingSpeed * Time.deltaTime
            );

            // Calculate the return progress
            float totalAngle = Quaternion.Angle(targetRotation, originalRotation);
            float currentAngle = Quaternion.Angle(transform.localRotation, originalRotation);
            // Example: a 45 degree swing with 9 degrees left gives 1 - 9/45 = 0.8.
            returnProgress = 1f - (currentAngle / totalAngle);

            // Check if the swing back has completed
            if (Quaternion.Angle(transform.localRotation, originalRotation) < 0.1f)
            {
                swingingBack = false;
                // Set to 1 so the 0.7 gate opens at once.
                returnProgress = 1f;  // Immediately allow the next forward swing
            }
        }
    }

    public void SetDashState(bool dashing, bool upward)
    {
        Debug.Log("Dash state: " + dashing + ", " + upward);
        isDashing = dashing;
        dashUpward = upward;

        // Makes Update route through the dash path until the target is reached; passing false here
        // still runs one dash step.
        currentlyDashing = dashing; // Set that we're currently in a dash action

        // Set target
        if (dashUpward)
        {
            targetRotation = originalRotation * Quaternion.Euler(0, 0, swingAngle);
        }
        else
        {
            // A dash that is not upward uses the same target as a normal swing.
            targetRotation = originalRotation * Quaternion.Euler(0, 0, -swingAngle);
        }
        hasPlayedSound = false; // Allow sound to play

        dashWhenSettingDashState();
    }

    public void dashWhenSettingDashState()
    {
        // Forced true on every call, so the swingingBack branch below never runs from here;
        // returning is done by Update once currentlyDashing is cleared.
        isSwinging = true;
        swingingBack = false;
        setSwingStateAnimation(isSwinging); 

        if (isSwinging)
        {
            transform.localRotation = Quaternion.RotateTowards(
                transform.localRotation,
                targetRotation,
                swingSpeed * Time.deltaTime
            );

            // Play sound once when dashing
            if (!hasPlayedSound)
            {
                katanaSound.Play();
                hasPlayedSound = true;
            }

            if (Quaternion.Angle(transform.localRotation, targetRotation) < 0.1f)
            {
                isSwinging = false;
                swingingBack = true;
                returnProgress = 0f;

                // Mark dash action as completed
                currentlyDashing = false;
                return;
            }

        }
        else if (swingingBack)
        {
            transform.localRotation = Quaternion.RotateTowards(
                transform.localRotation,
                originalRotation,
                swingSpeed * Time.deltaTime
            );
            float totalAngle = Quaternion.Angle(targetRotation, originalRotation);
            float currentAngle = Quaternion.Angle(transform.localRotation, originalRotation);
            returnProgress = 1f - (currentAngle / totalAngle);
            if (Quaternion.Angle(transform.localRotation, originalRotation) < 0.1f)
            {
                swingingBack = false;
                returnProgress = 1f;
                        }
        }
    }


    public void setSwingStateAnimation(bool isSwing)
    {   

        

        // Left
        if (lastRememberedInput <= 0f)
        {
            katanaAnimator.SetBool("isSwingingLeft", isSwing);        // Left
            katanaAnimator.SetBool("isSwinging", false);        // Right
        }
        // Right
        else if (lastRememberedInput > 0f)
        {
            katanaAnimator.SetBool("isSwinging", isSwing);
            katanaAnimator.SetBool("isSwingingLeft", false);
        }

    }

}
