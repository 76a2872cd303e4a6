/*
 * Follows the player in LateUpdate, after movement scripts have run in Update. The camera eases
 * toward the player position plus offset, clamped to the bounds rectangle that OnDrawGizmos
 * outlines in green.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{

    public Transform player;
    public float smoothSpeed = 0.125f;
    public Vector2 offset;
    public Vector2 minBounds;
    public Vector2 maxBounds;
    
    private Vector3 targetPosition;

    void LateUpdate()
    {
        if (player == null)
        {
            return;
        }


        // Clamping keeps the camera center inside minBounds..maxBounds; z keeps the camera's own
        // value so the view depth is unchanged.
        targetPosition = new Vector3(
            Mathf.Clamp(player.position.x + offset.x, minBounds.x, maxBounds.x),
            Mathf.Clamp(player.position.y + offset.y, minBounds.y, maxBounds.y),
            transform.position.z
        );

        // Each frame the camera covers a fixed fraction of the remaining gap: moving from x 0
        // toward 10 with 0.125, it lands at 1.25, then at about 2.34.
        transform.position = Vector3.Lerp(transform.position, targetPosition, smoothSpeed);
    }
    
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(new Vector3(minBounds.x, minBounds.y, 0), new Vector3(maxBounds.x, minBounds.y, 0));
        Gizmos.DrawLine(new Vector3(minBounds.x, maxBounds.y, 0), new Vector3(maxBounds.x, maxBounds.y, 0));
        Gizmos.DrawLine(new Vector3(minBounds.x, minBounds.y, 0), new Vector3(minBounds.x, maxBounds.y, 0));
        Gizmos.DrawLine(new Vector3(maxBounds.x, minBounds.y, 0), new Vector3(maxBounds.x, maxBounds.y, 0));
    }
}
