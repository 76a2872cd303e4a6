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
        }
        else
        {
            Debug.LogWarning("DoorLiftController reference is not assigned!");
        }
    }
}
