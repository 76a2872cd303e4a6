/*
 * Drives the player every frame from input. Update counts down the scan and slow-time abilities in
 * real seconds, runs HandleMovement unless a dash coroutine owns the velocity, and starts the dash
 * and its cooldown bar. HandleMovement turns horizontal input into an accelerating or decelerating
 * speed, buffers jump presses, and picks a wall jump, a ground or coyote jump, or a double jump.
 * The collision callbacks keep the grounded, wall-contact, wall-direction and last-wall flags, and
 * HandleMovement reads them on later frames, so most of its decisions rest on state set by earlier
 * physics contacts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    [Header("Movement Settings")]
    public bool isSlowTimeEnabled = false;
    public float moveSpeed = 10f;
    public float groundDeceleration = 5f;
    public float airDeceleration = 2f;
    public float jumpForce = 5f;
    public float wallSlideSpeed = 2f;
    public float wallJumpForce = 7f;
    /// <summary>
    /// Seconds after leaving the ground during which a normal jump still works; the counter is
    /// refilled every frame while grounded.
    /// </summary>
    public float coyoteTime = 0.2f;
    public float wallCoyoteTime = 0.2f;
    public float wallJumpDisableTime = 0.2f;
    public bool enableDoubleJump = true;

    [Header("Dash Settings")]
    public float dashDistance = 5f;
    public float dashTime = 0.8f;
    public float dashCooldown = 1f;
    private bool canDash = true;
    private bool isDashing = false;

    [Header("Acceleration on Start Running")]
    public float accelerateTime = 0.3f;
    private bool isAccelerating = false;
    private float accelTimer = 0f;
    private float currentSpeed = 0f;

    private bool isGrounded = true;
    private bool isTouchingWall = false;
    private bool isWallSliding = false;
    private bool hasDoubleJumped = false;

    private float coyoteTimeCounter;
    private float wallCoyoteTimeCounter;
    private bool jumpBuffered;
    /// <summary>
    /// A jump press is remembered for this long. The value is put back to 0.2 on each press and
    /// counts down while a jump is buffered.
    /// </summary>
    private float jumpBufferTime = 0.2f;
    private float disableWallInputCounter;
    private bool isTouchingWallWithNoInput;
    /// <summary>
    /// The scan and slow-time durations are in unscaled seconds. slowRecharge is the scaled-time
    /// wait before slow time can be used again.
    /// </summary>
    public float scanCooldown = 1.3f;
    public float slowCooldown = 1.3f;
    private float slowRecharge = 3f;

    private bool currentlyScanning = false;
    private bool currentlySlowingDownTime = false;

    private Rigidbody2D rb;
    private bool isFacingRight = true;
    /// <summary>
    /// Set to -1 when the player's x is right of the touched wall's bounds centre, otherwise 1.
    /// Input equal to it counts as pushing into the wall.
    /// </summary>
    private int wallDirection;
    public Slider dashCooldownSlider;
    private float cooldownTimer = 0f;
    private bool scanButtonEnabled = true;
    private bool slowButtonEnabled = true;
    private float scanTimeRemaining;
    /// <summary>
    /// The remaining scan and slow-time seconds; each must be exactly zero before its button works
    /// again.
    /// </summary>
    private float slowTimeRemaining;
    private float slowRechargeRemaining;
    private float lastWallDirection;
    private ScanEffectManager scanEffectManager;
    /// <summary>
    /// lastWallLeft is set when leaving any wall. It blocks a wall jump off that same wall
    /// until the player lands or touches a different wall.
    /// </summary>
    private GameObject lastWallLeft;
    private GameObject currentWall;
    private bool isOnTheSameWall;
    private PlayerHealth playerHealth;
    private AudioLoopController audioLoopController;

    [Header("Jump")]
    public float jumpHoldMultiplier = 0.8f;
    public AudioSource jumpSound;

    public Animator animator;
    private bool isRunning = false;

    void Start()
    {
        playerHealth = GetComponent<PlayerHealth>();
        audioLoopController = GetComponent<AudioLoopController>();
        rb = GetComponent<Rigidbody2D>();
        scanEffectManager = GameObject.FindObjectOfType<ScanEffectManager>();

        if (dashCooldownSlider != null)
        {
            dashCooldownSlider.maxValue = dashCooldown;
            dashCooldownSlider.value = dashCooldown;
        }

        // named it based on what level it is for now.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level 1")
        {
            // hasKatana is static, so each scene sets it here; only the scene named "Level 1"
            // starts without the katana and its dash.
            PickupKatana.hasKatana = false;
        }
        else
        {
            PickupKatana.hasKatana = true;
        }
    }

    void Update()
    {
        // Both ability timers use unscaled time, so a 1.3 second scan or slow lasts 1.3 real
        // seconds even while timeScale is 0.2.
        if (currentlyScanning)
        {
            scanTimeRemaining -= Time.unscaledDeltaTime;
            if (scanTimeRemaining <= 0)
            {
                scanTimeRemaining = 0f;
                scanButtonEnabled = true;
                EndScan();
            }
        }

        if (currentlySlowingDownTime)
        {
            slowTimeRemaining -= Time.unscaledDeltaTime;
            if (slowTimeRemaining <= 0)
            {
                slowTimeRemaining = 0f;
                slowButtonEnabled = true;
                EndSlowTime();
            }
        }

        // While a dash runs, HandleMovement is skipped, so it cannot overwrite the dash velocity,
        // start jumps or flip the sprite.
        if (!isDashing)
            HandleMovement();

        // Scan and slow time exclude each other: each button needs the other ability idle and its
        // button re-enabled.
        if (Input.GetButtonDown("Scan") && !currentlyScanning && scanTimeRemaining == 0f && scanButtonEnabled && !currentlySlowingDownTime && slowButtonEnabled)
        {
            scanButtonEnabled = false;
            StartScan();
        }

        // The recharge counts down only while slow time is idle, in scaled time. It starts at
        // zero, so the first slow is available at once.
        if (!currentlySlowingDownTime && slowButtonEnabled && slowTimeRemaining == 0f)
        {
            slowRechargeRemaining -= Time.deltaTime;
        }

        if (Input.GetButtonDown("SlowTime") && !currentlySlowingDownTime && slowTimeRemaining == 0f && slowButtonEnabled && !currentlyScanning && scanButtonEnabled && slowRechargeRemaining <= 0)
        {
            slowRechargeRemaining = 0f;
            slowButtonEnabled = false;
            StartSlow();
        }

        if (Input.GetButtonDown("Fire2") && canDash && !isDashing && PickupKatana.hasKatana)
            StartCoroutine(Dash());

        // Dash clears canDash as it starts, so this timer also runs during the dash. With dashTime
        // 0.8 and dashCooldown 1, the next dash is ready 0.2 seconds after one ends. At zero
        // health HandleMovement clears canDash every frame before the Fire2 check, so no dash can
        // start.
        if (!canDash)
        {
            cooldownTimer += Time.deltaTime;
            if (dashCooldownSlider != null)
            {
                dashCooldownSlider.value = cooldownTimer;
            }

            if (cooldownTimer >= dashCooldown)
            {
                canDash = true;
                cooldownTimer = 0f;
                if (dashCooldownSlider != null)
                {
                    dashCooldownSlider.value = dashCooldown;
                }
            }
        }
    }

    // Called when Scan button is pressed
    void StartScan()
    {
        currentlyScanning = true;
        scanTimeRemaining = scanCooldown;

        if (scanEffectManager != null)
        {
            scanEffectManager.TriggerScanEffect(1f);
        }
    }


    void StartSlow()
    {
        currentlySlowingDownTime = true;
        slowTimeRemaining = slowCooldown;
        if (isSlowTimeEnabled)
        {
            // fixedDeltaTime is scaled with timeScale (0.2 × 0.02 = 0.004), so physics still steps
            // 50 times per real second.
            Time.timeScale = .2f;
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
        }

        if (scanEffectManager != null)
        {
            scanEffectManager.TriggerScanEffect(.2f);
        }
    }


    // Called to end the scan effect
    void EndScan()
    {
        currentlyScanning = false;
    }

    void EndSlowTime()
    {
        currentlySlowingDownTime = false;
        if (isSlowTimeEnabled)
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            // The recharge wait is armed only when time was actually slowed.
            slowRechargeRemaining = slowRecharge;
        }

    }

    void HandleMovement()
    {
        // Facing follows the speed from the previous frame, because currentSpeed is only
        // recomputed further down.
        if (currentSpeed > 0 && !isFacingRight)
        {
            Flip();
        }
        else if (currentSpeed < 0 && isFacingRight)
        {
            Flip();
        }

        if (disableWallInputCounter > 0)
        {
            disableWallInputCounter -= Time.deltaTime;
        }

        float rawInput = Input.GetAxisRaw("Horizontal");
        const float tapDeadzone = 0.5f;
        // Analog input beyond ±0.5 counts as full left or right; anything smaller counts as no
        // input.
        int moveInput = rawInput > tapDeadzone ? 1 : (rawInput < -tapDeadzone ? -1 : 0);


        if (playerHealth.getCurrentHealth() <= 0)
        {
            moveInput = 0;
            canDash = false;
        }

        // For wallJumpDisableTime after a wall jump, input toward that wall is ignored.
        if (disableWallInputCounter > 0 && moveInput == wallDirection)
        {
            moveInput = 0;
        }
        // The animator gets the running and wall-slide flags from the previous frame, before they
        // are updated below.
        animator.SetBool("isRunning", isRunning);
        animator.SetBool("isWallSliding", isWallSliding);
        if (moveInput != 0)
        {
            isRunning = true;
            // Acceleration starts only from a near standstill on the ground. In the air, or when
            // already moving, full speed applies at once.
            if (Mathf.Abs(rb.linearVelocity.x) < 0.01f && isGrounded && !isAccelerating)
            {
                isAccelerating = true;
                accelTimer = 0f;
            }

            if (isAccelerating)
            {
                accelTimer += Time.deltaTime;
                float t = Mathf.Clamp01(accelTimer / accelerateTime);
                // Speed ramps linearly up to moveSpeed. With accelerateTime 0.3 and moveSpeed 10,
                // after 0.15 seconds t is 0.5 and the speed is 5.
                currentSpeed = Mathf.Lerp(0, moveInput * moveSpeed, t);

                if (t >= 1f)
                {
                    isAccelerating = false;
                }
            }
            else
            {
                currentSpeed = moveInput * moveSpeed;
            }
        }
        else
        {
            float deceleration = isGrounded ? groundDeceleration : airDeceleration;
            // With no input, speed eases toward zero. At groundDeceleration 5, stopping from 10
            // takes two seconds; in the air, at 2, it takes five.
            currentSpeed = Mathf.MoveTowards(currentSpeed, 0, deceleration * Time.deltaTime);

            isRunning = false;
            isAccelerating = false;
        }


        // Clinging to a wall without input (a flag from the last frame) sets horizontal speed to
        // zero and discards any built-up speed.
        if (!isTouchingWallWithNoInput)
        {
            rb.linearVelocity = new Vector2(currentSpeed, rb.linearVelocity.y);
        }
        else
        {
            currentSpeed = 0;
            rb.linearVelocity = new Vector2(currentSpeed, rb.linearVelocity.y);
        }

        if (Input.GetButtonDown("Jump")) { jumpBuffered = true; jumpBufferTime = 0.2f; }
        if (jumpBuffered)
        {
            jumpBufferTime -= Time.deltaTime;
            if (jumpBufferTime <= 0) { jumpBuffered = false; jumpBufferTime = 0.2f; }
        }

        if (Input.GetButtonUp("Jump") && rb.linearVelocity.y > 0)
        {
            rb.linearVelocity = new Vector2(rb.linearVelocity.x, rb.linearVelocity.y * jumpHoldMultiplier);
        }

        if (isGrounded) { coyoteTimeCounter = coyoteTime; }
        else { coyoteTimeCounter -= Time.deltaTime; }
        if (isTouchingWall) { wallCoyoteTimeCounter = wallCoyoteTime; }
        else { wallCoyoteTimeCounter -= Time.deltaTime; }

        // Pushing toward a wall while airborne pins the fall speed at wallSlideSpeed. Holding no
        // input against the wall only sets the cling flag used next frame.
        if (isTouchingWall && !isGrounded && moveInput == wallDirection)
        {
            isWallSliding = true;
            isTouchingWallWithNoInput = false;
            rb.linearVelocity = new Vector2(rb.linearVelocity.x, -wallSlideSpeed);
        }
        else if (isTouchingWall && !isGrounded && moveInput == 0)
        {
            isTouchingWallWithNoInput = true;
            isWallSliding = false;
        }
        else
        {
            isTouchingWallWithNoInput = false;
            isWallSliding = false;
        }

        if (jumpBuffered)
        {
            if ((isWallSliding || wallCoyoteTimeCounter > 0) && isOnTheSameWall == false)
            {
                // A wall jump off the wall last left is refused: the flag is set and the method
                // returns, skipping the rest of this frame, including the running sound. The jump
                // stays buffered, and until another wall is touched only the ground, coyote or
                // double-jump branches can take it.
                if (lastWallLeft != null && currentWall == lastWallLeft)
                {
                    isOnTheSameWall = true;
                    return;
                }

                jumpSound.Play();
                // Horizontal velocity is wallJumpForce away from the wall, and currentSpeed keeps it
                // on the next frames. Clearing the wall flags and arming disableWallInputCounter
                // stops the next frames from treating the player as still on the wall.
                rb.linearVelocity = new Vector2(-wallDirection * wallJumpForce, jumpForce);
                currentSpeed = rb.linearVelocity.x;
                isTouchingWallWithNoInput = false;
                jumpBuffered = false;
                isTouchingWall = false;
                wallCoyoteTimeCounter = 0f;
                disableWallInputCounter = wallJumpDisableTime;
            }
            else if (coyoteTimeCounter > 0 || isGrounded)
            {
                rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);
                jumpBuffered = false;
                // Clearing isGrounded and the coyote counter now keeps a second press from being
                // another ground jump, without waiting for the collision exit.
                isGrounded = false;
                coyoteTimeCounter = 0f;
                jumpSound.Play();
            }
            else if (!isGrounded && enableDoubleJump && !hasDoubleJumped)
            {
                // The double jump is restored only by a ground landing in OnCollisionEnter2D.
                rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);
                jumpBuffered = false;
                hasDoubleJumped = true;
                jumpSound.Play();
            }
        }

        // sound for running
        if (isGrounded && moveInput != 0)
        {
            // The running sound loops only while grounded with input; every other frame stops it.
            audioLoopController.PlaySoundWithLoop();
        }
        else
        {
            audioLoopController.StopSound();
        }
    }


    IEnumerator Dash()
    {
        // retrieve KatanaSwing, ensure sword faces correct way depending on dash direction
        var sword = GetComponentInChildren<KatanaSwing>();
        sword?.SetDashState(false, false);

        canDash = false;
        isDashing = true;

        // raw input for dashing (doesn't rely on IsFacingRight being up-to-date)
        float h = Input.GetAxisRaw("Horizontal");
        float v = Input.GetAxisRaw("Vertical");
        // Direction comes from the raw axes, so diagonals are possible. When the squared magnitude
        // is below 0.01, the dash goes straight ahead in the facing direction.
        Vector2 dashDirection = new Vector2(h, v);

        // fallback if no input pressed (dash forward)
        if (dashDirection.sqrMagnitude < 0.01f)
        {
            dashDirection.x = isFacingRight ? 1f : -1f;
            dashDirection.y = 0f;
        }

        // After normalizing, a y above 0.5 marks an upward dash, so a diagonal up input (y about
        // 0.71) counts as up.
        dashDirection.Normalize();

        // dash up determination
        bool isPointingUp = dashDirection.y > 0.5f;

        // update the sprite state based on dash direction
        sword?.SetDashState(true, isPointingUp);

        // compute dash velocity
        float dashSpeed = dashDistance / dashTime;

        float timeElapsed = 0f;
        while (timeElapsed < dashTime)
        {
            // Speed is dashDistance / dashTime, 5 / 0.8 = 6.25 units per second. It is set every
            // frame for dashTime scaled seconds, overriding gravity, so slow time stretches the
            // dash in real time.
            rb.linearVelocity = dashDirection * dashSpeed;
            timeElapsed += Time.deltaTime;
            yield return null;
        }

        // finalize dash exit so that player doesn't retain horizontal velocity
        rb.linearVelocity = Vector2.zero;
        isDashing = false;

        if (dashCooldownSlider != null)
        {
            dashCooldownSlider.value = 0;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only an EdgeCollider2D tagged Ground lands the player and restores the double jump, but
        // leaving any Ground collider clears isGrounded.
        if (collision.collider.CompareTag("Ground") && collision.collider is EdgeCollider2D)
        {
            isOnTheSameWall = false;
            isGrounded = true;
            hasDoubleJumped = false;
            lastWallLeft = null;

        }
        if (collision.collider.CompareTag("Wall"))
        {
            if (lastWallLeft != null && currentWall != null)
            {
                isOnTheSameWall = false;
            }
            isTouchingWall = true;

            Bounds bounds = collision.collider.bounds;
            float wallCenterX = bounds.center.x;
            // Example: player at x 3 and wall centre at 2 gives -1.
            wallDirection = transform.position.x > wallCenterX ? -1 : 1;

            // currentWall is cleared on exit, so the wall last left counts as the previous one.
            GameObject previousWall = lastWallLeft;

            if (currentWall != null)
            {
                previousWall = currentWall;
            }

            currentWall = collision.gameObject;


            // Touching a different wall from the previous one lifts the same-wall block.
            if (previousWall != null && currentWall != previousWall)
            {
                isOnTheSameWall = false;
            }
        }

        // Each new contact with a Tilemap-tagged object costs one health.
        if (collision.gameObject.CompareTag("Tilemap"))
        {
            playerHealth.TakeDamage(1);
        }
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ground"))
        {
            isGrounded = false;
        }
        if (collision.collider.CompareTag("Wall"))
        {
            isTouchingWall = false;
            // The wall just left becomes lastWallLeft whether or not the player jumped off
            // it.
            lastWallLeft = currentWall;
            currentWall = null;
        }
    }

    void Flip()
    {
        isFacingRight = !isFacingRight;
        Vector3 localScale = transform.localScale;
        localScale.x *= -1;
        transform.localScale = localScale;

        // flipX is also set on the SpriteRenderer found from the animator upward.
        animator.GetComponentInParent<SpriteRenderer>().flipX = !isFacingRight;

        // Negating each direct child's x scale again cancels the parent flip for it, so those
        // children keep their world x scale.
        foreach (Transform child in transform)
        {
            Vector3 childScale = child.localScale;
            childScale.x *= -1;
            child.localScale = childScale;
        }
    }
}
