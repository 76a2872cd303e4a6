/*
 * Fades a full-screen black image: out of black when a scene starts, and into black before loading
 * the scene passed to FadeToScene. Both fades use unscaled time, so they run at normal speed
 * during slow time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneFader : MonoBehaviour
{
    public Image fadeImage;                 // UI Image covering the screen
    public float fadeDuration = 1f;         // Time to fade in/out
    public bool changingSceneNow;
    public bool isFirstSceneFirstTime;

    private void Start()
    {
        // if at the beginning of game dont fade
        if (!isFirstSceneFirstTime)
        {
            // Setting isFirstSceneFirstTime in the inspector skips the opening fade; it is then
            // cleared on this instance only.
            StartCoroutine(FadeFromBlack());
        }
        else
        {
            isFirstSceneFirstTime = false;
        }
    }

    public void FadeToScene(string sceneName)
    {
        StartCoroutine(FadeToBlack(sceneName));
    }

    private IEnumerator FadeFromBlack()
    {
        float timer = fadeDuration;
        while (timer > 0f)
        {
            timer -= Time.unscaledDeltaTime;
            // Alpha falls from 1 to 0; with fadeDuration 1, alpha is 0.75 after 0.25 seconds. The
            // last step can overshoot, hence the exact zero afterwards.
            fadeImage.color = new Color(0f, 0f, 0f, timer / fadeDuration);
            yield return null;
        }

        fadeImage.color = new Color(0f, 0f, 0f, 0f); // ensure fully clear
    }
    private IEnumerator FadeToBlack(string sceneName)
    {
        changingSceneNow = true;
        float timer = 0;

        while (timer < fadeDuration)
        {
            timer += Time.unscaledDeltaTime;
            float alpha = timer / fadeDuration;
            fadeImage.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }

        // The scene loads only once alpha has reached 1.
        fadeImage.color = new Color(0f, 0f, 0f, 1f); // fully opaque

        // Load the new scene
        SceneManager.LoadScene(sceneName);
    }
}
