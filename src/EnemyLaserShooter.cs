/*
 * Fires lasers at the player from shootingPoint, aiming at where the player will be when the shot
 * arrives. Update refreshes a detection flag every frame, and two seconds after Start a coroutine
 * begins that fires once every shootingInterval while the flag is set. Detection needs range, a
 * view cone and a clear ray, and the selected-object gizmo draws the cone.
 */
using UnityEngine;

public class EnemyLaserShooter : MonoBehaviour
{
    [Header("Laser Settings")]
    public GameObject laserPrefab;
    public Transform shootingPoint;
    public float laserSpeed = 10f;
    public float laserLifetime = 2f;
    public float shootingInterval = 1f;

    [Header("Detection Settings")]
    public Transform player;
    public float detectionRadius = 10f;
    /// <summary>
    /// Full cone width in degrees, centered detectionAngleOffset degrees from shootingPoint's right
    /// axis: 180 with offset 0 accepts directions within ±90 degrees.
    /// </summary>
    public float detectionAngle = 180f;
    public float detectionAngleOffset = 0f;
    public LayerMask obstacleLayers;

    private bool playerDetected = false;
    private bool canShoot = false;

    [Header("Audio Settings")]
    public AudioSource aimingAudioSource;

    private void Start()
    {
        // Delays the first shot by a fixed 2 seconds after the enemy starts.
        Invoke(nameof(StartShooting), 2f);
    }

    private void Update()
    {
        playerDetected = IsPlayerDetected();
    }

    private void StartShooting()
    {
        canShoot = true;
        StartCoroutine(ShootLasers());
    }

    private System.Collections.IEnumerator ShootLasers()
    {
        while (canShoot)
        {
            if (playerDetected)
            {
                ShootLaser();
            }
            // The loop waits even when nothing is detected, so there is at most one shot per
            // interval, and a player seen mid-wait is fired on at the next tick.
            yield return new WaitForSeconds(shootingInterval);
        }
    }

    private void ShootLaser()
    {
        if (laserPrefab == null || shootingPoint == null || player == null)
        {
            Debug.LogError("Missing references in ShootLaser!");
            return;
        }

        // The player needs a Rigidbody2D because its velocity feeds the lead calculation.
        Rigidbody2D playerRb = player.GetComponent<Rigidbody2D>();
        if (playerRb == null)
        {
            Debug.LogError("Player does not have a Rigidbody2D!");
            return;
        }

        Vector2 playerVelocity = playerRb.linearVelocity; 
        float distance = Vector2.Distance(player.position, shootingPoint.position);
        // Lead uses the current distance as the flight time: 10 units at speed 10 gives 1 second,
        // so a player moving at (3, 0) is aimed 3 units ahead.
        float timeToReach = distance / laserSpeed;

        Vector2 predictedPosition = (Vector2)player.position + playerVelocity * timeToReach;

        Vector2 shootingDirection = (predictedPosition - (Vector2)shootingPoint.position).normalized;

        GameObject laser = Instantiate(laserPrefab, shootingPoint.position, Quaternion.identity);
        float angle = Mathf.Atan2(shootingDirection.y, shootingDirection.x) * Mathf.Rad2Deg;
        // Rotates the laser so its local x axis points along the shot.
        laser.transform.rotation = Quaternion.Euler(0, 0, angle);

        Rigidbody2D rb = laser.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            rb.linearVelocity = shootingDirection * laserSpeed;
        }
        aimingAudioSource.Play();
        // Lasers that hit nothing are removed after laserLifetime seconds.
        Destroy(laser, laserLifetime);
    }

    private bool IsPlayerDetected()
    {
        if (player == null) return false;

        Vector2 directionToPlayer = (player.position - shootingPoint.position).normalized;

        // Range is measured from shootingPoint, not from this object's position.
        if (Vector2.Distance(player.position, shootingPoint.position) > detectionRadius) return false;

        float angleToPlayer = Vector2.SignedAngle(shootingPoint.right, directionToPlayer);
        // Subtracting the offset re-centers the cone: with offset 30 and angle 60, directions from
        // 0 to 60 degrees pass.
        if (Mathf.Abs(angleToPlayer - detectionAngleOffset) > detectionAngle / 2) return false;

        // The ray only hits layers in obstacleLayers, so the player's layer must be included
        // there. Detection succeeds only when the first such hit is the player itself and not a
        // wall in front of it.
        RaycastHit2D hit = Physics2D.Raycast(shootingPoint.position, directionToPlayer, detectionRadius, obstacleLayers);
        Debug.DrawLine(shootingPoint.position, player.position, Color.red);

        return hit.collider != null && hit.collider.transform == player;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, detectionRadius);

        Vector3 leftLimit = Quaternion.Euler(0, 0, detectionAngle / 2 + detectionAngleOffset) * transform.right * detectionRadius;
        Vector3 rightLimit = Quaternion.Euler(0, 0, -detectionAngle / 2 + detectionAngleOffset) * transform.right * detectionRadius;
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(shootingPoint.position, shootingPoint.position + leftLimit);
        Gizmos.DrawLine(shootingPoint.position, shootingPoint.position + rightLimit);

        if (player != null && playerDetected)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(shootingPoint.position, player.position);
        }
    }
}
