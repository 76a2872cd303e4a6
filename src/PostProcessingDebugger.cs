/*
 * Checks the post-processing setup once at start and logs what it finds. With no camera assigned
 * it falls back to Camera.main, then reports whether that camera has a PostProcessLayer. It also
 * reports whether a PostProcessVolume is assigned and whether that volume is global. Problems are
 * logged as errors or warnings and correct setups as plain messages; nothing is changed.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessingDebugger : MonoBehaviour
{
    public Camera mainCamera;
    public PostProcessVolume postProcessVolume;

    void Start()
    {
        //  PostProcessLayer is attached to the camera
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        if (mainCamera.GetComponent<PostProcessLayer>() == null)
        {
            Debug.LogError("PostProcessLayer is missing on the Main Camera!");
        }
        else
        {
            Debug.Log("PostProcessLayer is present on the Main Camera.");
        }

        //  PostProcessVolume is assigned correctly
        if (postProcessVolume == null)
        {
            Debug.LogError("PostProcessVolume is not assigned or missing in the scene!");
        }
        else
        {
            if (!postProcessVolume.isGlobal)
            {
                Debug.LogWarning("PostProcessVolume is not set to Global. Make sure it covers the area you want.");
            }
            else
            {
                Debug.Log("PostProcessVolume is correctly assigned and global.");
            }
        }
    }
}
