/*
 * Shows and unlocks the mouse cursor when the scene starts, then again five seconds later through
 * a coroutine. That wait runs in scaled time, so slow time lengthens it.
 */
using UnityEngine;
using System.Collections;

public class unlockMouse : MonoBehaviour
{

    private void Start()
    {
        // Show the cursor
        Cursor.visible = true;

        // Unlock the cursor (allow it to move freely)
        Cursor.lockState = CursorLockMode.None;

        StartCoroutine(UnlockCursorAfter(5));
    }


    private IEnumerator UnlockCursorAfter(int secs)
    {
        yield return new WaitForSeconds(secs);

        Cursor.visible = true;

        // Unlock the cursor (allow it to move freely)
        Cursor.lockState = CursorLockMode.None;

    }


    private void Update()
    {

    }

}
