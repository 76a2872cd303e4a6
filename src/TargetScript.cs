/*
 * Holds a disabled flag that DisableDoor sets and DoorLiftController copies every frame.
 */
using UnityEngine;

public class TargetScript : MonoBehaviour
{
    public bool disabled = false; 
}
