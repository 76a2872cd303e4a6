using UnityEngine;

/// <summary>
/// Casts a fan of rays around transform.right every frame and logs each obstacle hit.
/// </summary>
public class LightCone : MonoBehaviour
{
    [Header("Light Cone Settings")]
    public float detectionRadius = 10f;  // Cone's detection range
    public float coneAngle = 45f;        // Cone's angle (total spread)
    public int rayCount = 20;           // Number of rays for precision
    public LayerMask obstacleLayers;    // Layers for collision detection

    void Update()
    {
        SimulateLightCone();
    }

    void SimulateLightCone()
    {
        // The fan covers -coneAngle to +coneAngle, so the total spread is twice coneAngle.
        // Example: 45 and 20 rays gives 90/19, about 4.74 degrees per ray. rayCount must be at
        // least 2, because 1 divides by zero.
        float angleStep = coneAngle * 2 / (rayCount - 1); // Angle increment per ray

        for (int i = 0; i < rayCount; i++)
        {
            // Calculate the angle of the current ray
            float currentAngle = -coneAngle + i * angleStep;
            // Rotates around Z, so the cone follows the object's 2D facing.
            Vector2 direction = Quaternion.Euler(0, 0, currentAngle) * transform.right;

            // Cast a ray in this direction
            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, detectionRadius, obstacleLayers);

            // Handle the hit
            if (hit.collider != null)
            {
                Debug.DrawLine(transform.position, hit.point, Color.red);
                // Only the first collider on obstacleLayers along each ray is reported, and one
                // object can be logged by several rays in a frame.
                HandleHit(hit.collider.gameObject);
            }
            else
            {
                // Debug ray that misses everything
                Debug.DrawLine(transform.position, transform.position + (Vector3)(direction * detectionRadius), Color.yellow);
            }
        }
    }

    void HandleHit(GameObject hitObject)
    {
        // Log the name of the object hit
        Debug.Log("Hit: " + hitObject.name);
    }

    void OnDrawGizmosSelected()
    {
        // Visualize the light cone in the editor
        Gizmos.color = new Color(1, 0, 0, 0.3f);

        // The gizmo draws only the two edge rays at ±coneAngle, matching the first and last ray.
        Vector3 leftBoundary = Quaternion.Euler(0, 0, -coneAngle) * transform.right * detectionRadius;
        Vector3 rightBoundary = Quaternion.Euler(0, 0, coneAngle) * transform.right * detectionRadius;

        Gizmos.DrawLine(transform.position, transform.position + leftBoundary);
        Gizmos.DrawLine(transform.position, transform.position + rightBoundary);
    }
}
