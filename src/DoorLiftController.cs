/*
 * Lifts the door toward an offset position while the player is within detectionRadius of its
 * starting point, and returns it when the player leaves; each move plays a sound. The disabled
 * flag freezes detection. When a TargetScript sits on the same object, the flag is copied from it
 * every frame, so DisableDoor and EnableDoorLiftController steer the door through these flags.
 */
using UnityEngine;

public class DoorLiftController : MonoBehaviour
{
    [Header("Door Settings (put zero on one of these heights)")]
    public float liftHeight = 3f;       
    public float liftVerticalHeight;
    public float liftSpeed = 2f;        
    public float detectionRadius = 5f;  
    public bool disabled;

    [Header("Audio Settings")]
    public AudioClip openSound;
    public AudioClip closeSound;
    public AudioSource audioSource;

    private Vector3 originalPosition;
    private Vector3 targetPosition;
    private Vector3 detectionCenter;
    private bool isPlayerInRange = false;
    private Transform player;
    private Collider2D doorCollider;
    private TargetScript targetScript;

    private void Start()
    {
        originalPosition = transform.position;
        // Fixed at start so detection stays centered on the closed spot while the door moves.
        detectionCenter = originalPosition; 
        // liftVerticalHeight is added on x and liftHeight on y: liftHeight 3 with
        // liftVerticalHeight 0 lifts the door 3 units straight up.
        targetPosition = originalPosition + new Vector3(liftVerticalHeight, liftHeight, 0);

        // Needs a Player-tagged object at start, because the lookup's result is dereferenced
        // directly.
        player = GameObject.FindGameObjectWithTag("Player").transform;

        doorCollider = GetComponent<Collider2D>();
        targetScript = GetComponent<TargetScript>();
    }

    private void Update()
    {
        if (targetScript != null)
        {
            // A TargetScript here wins over any value written to disabled directly.
            disabled = targetScript.disabled;
        }

        if (player != null && !disabled)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(detectionCenter, detectionRadius);
            bool playerDetected = false;

            foreach (Collider2D collider in colliders)
            {
                if (collider.CompareTag("Player"))
                {
                    playerDetected = true;
                    break;
                }
            }

            // Acts only when the state changes, so a door that is already opening is not restarted
            // each frame.
            if (playerDetected && !isPlayerInRange)
            {
                isPlayerInRange = true;
                // Stopping the running move first means a reversal starts from wherever the door
                // currently is.
                StopAllCoroutines();
                StartCoroutine(MoveDoor(targetPosition, openSound, true));
            }
            else if (!playerDetected && isPlayerInRange)
            {
                isPlayerInRange = false;
                StopAllCoroutines();
                StartCoroutine(MoveDoor(originalPosition, closeSound, false));
            }
        }


    }

    private System.Collections.IEnumerator MoveDoor(Vector3 target, AudioClip sound, bool disableCollider)
    {
        if (audioSource && sound)
        {
            audioSource.PlayOneShot(sound);
        }

        // Stops within 0.01 units of the target, then snaps exactly onto it.
        while (Vector3.Distance(transform.position, target) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, liftSpeed * Time.deltaTime);
            yield return null;
        }

        transform.position = target;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(Application.isPlaying ? detectionCenter : transform.position, detectionRadius);
    }
}
