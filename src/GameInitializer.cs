/*
 * On start, caps the frame rate at 300 and hides and locks the mouse cursor.
 */
using UnityEngine;

public class GameInitializer : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 300;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
}
