/*
 * Fades the screen out, loads a scene and fades back in, all in one coroutine driving a
 * CanvasGroup's alpha. FadeToScene only starts the coroutine from State.Normal, so a call during a
 * fade is ignored, and state tracks which half is running until it returns to Normal.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeInOut : MonoBehaviour
{
    public enum State
    {
        Normal,
        FadeOut,
        FadeIn
    }

    public State state = State.Normal;
    public float fadeTimeInSeconds;
    public CanvasGroup canvasGroup;

    public void FadeToScene(string sceneName)
    {
        if (state == State.Normal)
        {
            StartCoroutine(FadeOutAndLoad(sceneName));
        }
    }

    private IEnumerator FadeOutAndLoad(string sceneName)
    {
        state = State.FadeOut;
        // Each frame adds deltaTime / fadeTimeInSeconds: with 0.5 seconds and 0.02-second frames,
        // alpha rises by 0.04 a frame, reaching 1 in 25 frames. A time of zero gives infinity,
        // which Clamp01 turns into a jump in one frame.
        while (canvasGroup.alpha < 1f)
        {
            canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha + Time.deltaTime / fadeTimeInSeconds);
            yield return null;
        }

        SceneManager.LoadScene(sceneName);
        // Waits a frame for the load to happen; the fade-in half runs only if this object survives
        // the load.
        yield return null;

        state = State.FadeIn;
        while (canvasGroup.alpha > 0f)
        {
            canvasGroup.alpha = Mathf.Clamp01(canvasGroup.alpha - Time.deltaTime / fadeTimeInSeconds);
            yield return null;
        }
        state = State.Normal;
    }
}
