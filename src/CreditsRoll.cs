/*
 * Scrolls this object upward at scrollSpeed units per second, with no stop.
 */
using UnityEngine;

public class CreditsRoll : MonoBehaviour
{
    public float scrollSpeed = 50f;

    void Update()
    {
        transform.Translate(Vector3.up * scrollSpeed * Time.deltaTime);
    }
}
