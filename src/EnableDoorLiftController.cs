/*
 * Clears the disabled flag on the assigned DoorLiftController so it resumes reacting to the
 * player; logs a warning when none is assigned.
 */
using UnityEngine;

public class EnableDoorLiftController : MonoBehaviour
{
    public DoorLiftController doorLiftController;

    public void EnableController()
    {
        if (doorLiftController != null)
        {
            doorLiftController.disabled = false;
            // A TargetScript on the door would copy its flag back each frame, so it is cleared too.
            TargetScript targetScript = doorLiftController.GetComponent<TargetScript>();
            if (targetScript != null)
            {
                targetScript.disabled = false;
            }
        }
        else
        {
            Debug.LogWarning("DoorLiftController reference is not assigned!");
        }
    }
}
