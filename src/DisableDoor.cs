/*
 * When the player enters this trigger, sets the disabled flag on targetObject's TargetScript. A
 * DoorLiftController on that object copies the flag each frame and stops responding. A missing
 * target or script is only logged.
 */
using UnityEngine;

public class DisableDoor : MonoBehaviour
{
    [Header("Player Settings")]
    public string playerTag = "Player";

    [Header("Target Object")]
    public GameObject targetObject;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag(playerTag))
        {
            if (targetObject != null)
            {
                TargetScript targetScript = targetObject.GetComponent<TargetScript>();
                if (targetScript != null)
                {
                    targetScript.disabled = true;
                    Debug.Log("TargetScript has been disabled on: " + targetObject.name);
                }
                else
                {
                    Debug.LogError("TargetScript not found on the assigned target object!");
                }
            }
            else
            {
                Debug.LogError("Target Object is not assigned in the Inspector!");
            }
        }
    }
}
