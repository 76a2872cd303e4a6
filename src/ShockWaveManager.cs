/*
 * Plays the shockwave of the scan and slow-time abilities. set_shockWaveTime runs the wave once
 * over that many seconds of game time, moving its material's distance from the centre from
 * -0.1 to 1; a new call starts it over.
 */
using System.Collections;
using UnityEngine;

public class ShockWaveManager : MonoBehaviour
{
    private const string waveDistance = "_WaveDistanceFromCenter";
    private Material material;
    private Coroutine shockWaveCoroutine;

    void Awake()
    {
        material = GetComponent<Renderer>().material;
    }

    public void set_shockWaveTime(float time)
    {
        if (shockWaveCoroutine != null)
        {
            StopCoroutine(shockWaveCoroutine);
        }
        shockWaveCoroutine = StartCoroutine(ShockWaveAction(-0.1f, 1f, time));
    }

    private IEnumerator ShockWaveAction(float startPosition, float endPosition, float time)
    {
        // Scaled time, so 0.2 seconds under a timeScale of 0.2 lasts one real second.
        float elapsed = 0f;
        material.SetFloat(waveDistance, startPosition);
        while (elapsed < time)
        {
            elapsed += Time.deltaTime;
            material.SetFloat(waveDistance, Mathf.Lerp(startPosition, endPosition, elapsed / time));
            yield return null;
        }
    }
}
