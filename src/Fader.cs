/*
 * Fades the screen by stepping the alpha of the CanvasGroup on the same object toward a target,
 * once per frame in a coroutine; Awake publishes Instance and finds the group.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the screen through the CanvasGroup beside it.
/// </summary>
public class Fader : MonoBehaviour
{
    public static Fader Instance;
    CanvasGroup canvasGroup;

    void Awake()
    {
        Instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
    }
    public void FadeIn(float seconds)
    {
        StartCoroutine(Fade(1, seconds));
    }
    public void FadeOut(float seconds)
    {
        StartCoroutine(Fade(0, seconds));
    }
    IEnumerator Fade(float alpha, float seconds)
    {
        float from = canvasGroup.alpha;
        // A zero-second fade skips the loop and sets the alpha at once.
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            canvasGroup.alpha = Mathf.Lerp(from, alpha, t / seconds);
            yield return null;
        }
        canvasGroup.alpha = alpha;
    }
}
