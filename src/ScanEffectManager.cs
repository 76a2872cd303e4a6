/*
 * Finds enemies around the player and points arrow indicators at them. TriggerScanEffect is
 * guarded by canScan: it sets the shockwave duration and starts a coroutine. The coroutine waits
 * scanDelay, collects colliders within scanRadius of the player, and spawns one arrow per distinct
 * ShootingEye found. After scanDuration the arrows are destroyed and scanning is allowed again, so
 * only one scan's arrows exist at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScanEffectManager : MonoBehaviour
{
    [SerializeField] private float scanRadius = 10f;
    [SerializeField] private float scanDuration = 5f;
    [SerializeField] public float scanDelay = 0.5f;
    [SerializeField] private float arrowRadius = 2f;
    [SerializeField] private GameObject arrowPrefab;

    private Transform player;
    public GameObject shockwave;
    ShockWaveManager shockwaveManager;
    private List<GameObject> activeArrows = new List<GameObject>();
    private List<Transform> trackedEnemies = new List<Transform>();
    private HashSet<Transform> currentlyTargetedEnemies = new HashSet<Transform>();
    /// <summary>
    /// Cleared when a scan starts and set again only by DeleteArrowsAfterDelay, so calls in between
    /// are ignored.
    /// </summary>
    private bool canScan = true;
    void Start()
    {
        shockwaveManager = shockwave.GetComponent<ShockWaveManager>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        if (player == null)
        {
            Debug.LogError("Player not found! Make sure there is a GameObject with the 'Player' tag.");
        }
    }


    /// <summary>
    /// time goes to the shockwave; the player passes 1 for a scan and 0.2 for slow time.
    /// </summary>
    public void TriggerScanEffect(float time)
    {
        if (canScan) { 
            Debug.Log(player.position);
            shockwaveManager.set_shockWaveTime(time);
            StartCoroutine(DelayedScanEffect());
            canScan = false;
        }
    }

    private System.Collections.IEnumerator DelayedScanEffect()
    {
        // WaitForSeconds uses scaled time, so under timeScale 0.2 a 0.5 second delay lasts 2.5
        // real seconds.
        yield return new WaitForSeconds(scanDelay);

        trackedEnemies.Clear();
        activeArrows.Clear();

        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(player.position, scanRadius);

        foreach (Collider2D hit in hitColliders)
        {
            Transform shootingEye = FindShootingEye(hit.transform);
            // Several colliders on one enemy resolve to the same eye; the set keeps it to one
            // arrow.
            if (shootingEye != null && !currentlyTargetedEnemies.Contains(shootingEye))
            {
                trackedEnemies.Add(shootingEye);
                currentlyTargetedEnemies.Add(shootingEye);
                SpawnArrowIndicator(shootingEye);
            }
        }

        StartCoroutine(DeleteArrowsAfterDelay(scanDuration));
    }

    private System.Collections.IEnumerator DeleteArrowsAfterDelay(float dur)
    {
        yield return new WaitForSeconds(dur); // Wait for effect duration
        canScan = true;
        ClearArrows();
    }

    private Transform FindShootingEye(Transform root)
    {
        // GetComponentsInChildren includes root itself, so the hit object can be the eye; the
        // first match in hierarchy order wins.
        foreach (Transform child in root.GetComponentsInChildren<Transform>())
        {
            if (child.CompareTag("ShootingEye"))
                return child;
        }
        return null;
    }

    private void SpawnArrowIndicator(Transform enemy)
    {
        if (arrowPrefab != null)
        {
            Vector2 direction = (enemy.position - player.position).normalized;
            // The arrow sits arrowRadius units from the player along the direction to the enemy:
            // an enemy 4 units right, with radius 2, puts it 2 units right. Parenting it to the
            // player makes it move with the player.
            Vector2 spawnPosition = (Vector2)player.position + direction * arrowRadius;

            GameObject arrow = Instantiate(arrowPrefab, spawnPosition, Quaternion.identity);
            arrow.transform.parent = player;
            activeArrows.Add(arrow);

            ArrowIndicator indicator = arrow.GetComponent<ArrowIndicator>();
            if (indicator != null)
            {
                indicator.SetTarget(enemy, player, arrowRadius);
            }
        }
    }
    private void UpdateArrowDirections()
    {
        for (int i = 0; i < activeArrows.Count; i++)
        {
            if (i < trackedEnemies.Count && activeArrows[i] != null)
            {
                // Arrows and enemies are paired by index. Subtracting 90 turns an angle measured
                // from +x into one from +y, so a target straight right gives a rotation of -90.
                Vector2 direction = (trackedEnemies[i].position - activeArrows[i].transform.position).normalized;
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                activeArrows[i].transform.rotation = Quaternion.Euler(0, 0, angle - 90);
            }
        }
    }

    private void ClearArrows()
    {
        foreach (GameObject arrow in activeArrows)
        {
            if (arrow != null)
                Destroy(arrow);
        }
        activeArrows.Clear();
        // Clearing the target set lets the same eyes be picked up by the next scan.
        currentlyTargetedEnemies.Clear();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        if (player != null)
        {
            Gizmos.DrawWireSphere(player.position, scanRadius);
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(player.position, arrowRadius);
        }
    }
}
