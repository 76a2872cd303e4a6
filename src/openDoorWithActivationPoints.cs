/*
 * Each frame after all three points are activated, asks the EnableDoorLiftController on this
 * object to re-enable its door.
 */
using UnityEngine;

public class openDoorWithActivationPoints : MonoBehaviour
{
    void Update()
    {
        if(ActivationManager.isEverythingActivated())
        {
            GetComponent<EnableDoorLiftController>().EnableController();
        }
    }
}
