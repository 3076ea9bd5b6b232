/*
 * Fades an NGUI widget's alpha up to 1 or down to 0 by running a coroutine on the widget itself,
 * which waits, then lerps the color each frame and calls an optional callback at the end.
 */
using UnityEngine;
using System.Collections;
using System;
public static class ExtensionMethods
{
    public static void FadeIn(this UIWidget uiWidget, float fadeTime, AnimationCurve fadeCurve, float startAlpha = -1, Action onComplete = null, float waitTIme = 0)
    {
       uiWidget.StartCoroutine(DoFadeIn(uiWidget, fadeTime, fadeCurve, startAlpha, onComplete, waitTIme));
    }

    static IEnumerator DoFadeIn(UIWidget uiWidget, float fadeTime, AnimationCurve fadeCurve, float startAlpha, Action onComplete, float waitTIme)
    {
        yield return new WaitForSeconds(waitTIme);
        Color endCol = uiWidget.color;
        endCol.a = 1.0f;

        Color startCol = uiWidget.color;
        // A negative startAlpha, such as the default -1, keeps the widget's current alpha as the
        // start.
        if (startAlpha >= 0)
            startCol.a = startAlpha;

        float fTimer = 0;
        while (fTimer < fadeTime)
        {
            fTimer += Time.deltaTime;
            // The curve is sampled at elapsed seconds, not a 0–1 fraction, so its time axis must
            // span 0 to fadeTime; the final alpha is whatever the curve gives at the last frame's
            // time. With fadeTime 0 the loop never runs and the callback fires straight after the
            // wait.
            uiWidget.color = Color.Lerp(startCol, endCol, fadeCurve.Evaluate(fTimer));
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }

    public static void FadeOut(this UIWidget uiWidget, float fadeTime, AnimationCurve fadeCurve, Action onComplete, float waitTime = 0)
    {
        // Stopping every coroutine on the widget cancels a fade-in still running before the
        // fade-out begins.
        uiWidget.StopAllCoroutines();
        uiWidget.StartCoroutine(DoFadeOut(uiWidget, fadeTime, fadeCurve, onComplete, waitTime));
    }
    static IEnumerator DoFadeOut(UIWidget uiWidget, float fadeTime, AnimationCurve fadeCurve, Action onComplete, float waitTIme)
    {
        yield return new WaitForSeconds(waitTIme);
        Color endCol = uiWidget.color;
        endCol.a = 0.0f;

        Color startCol = uiWidget.color;

        float fTimer = 0;
        while (fTimer < fadeTime)
        {
            fTimer += Time.deltaTime;
            uiWidget.color = Color.Lerp(startCol, endCol, fadeCurve.Evaluate(fTimer));
            yield return null;
        }

        if (onComplete != null)
            onComplete();
    }
}
