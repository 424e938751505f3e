/*
 * Fades UI canvas groups out and in through the static instance set by Init. DoFade starts one
 * coroutine that fades the from group out and then the to group in, either of which may be null,
 * and inTransition stays true until the sequence ends.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : MonoBehaviour
{
    public static FadeManager instance;
    public bool inTransition;

    public void Init()
    {
        instance = this;
    }

    public void DoFade(CanvasGroup from, CanvasGroup to)
    {
        inTransition = true;
        StartCoroutine("Fade", new FadeParameters(from, to));
    }

    private IEnumerator Fade(FadeParameters parameters)
    {
        CanvasGroup from = parameters.from;
        CanvasGroup to = parameters.to;


        if (from != null)
        {
            yield return StartCoroutine(FadeOut(from));
            if (to != null)
            {
                yield return StartCoroutine(FadeIn(to));
            }
            inTransition = false;
        }
        else if (to != null)
        {
            yield return StartCoroutine(FadeIn(to));
            inTransition = false;
        }
        yield return null;
    }

    private IEnumerator FadeOut(CanvasGroup target)
    {
        target.gameObject.SetActive(true);
        target.alpha = 1;
        // The step is fixed from one frame's unscaled delta: at 0.016 seconds it is about 0.053
        // per frame, roughly 19 frames for a full fade.
        float speed = Time.unscaledDeltaTime / .3f;

        while (target.alpha >= .01f)
        {
            target.alpha -= speed;
            yield return new WaitForEndOfFrame();
        }
        target.gameObject.SetActive(false);
        // Alpha is restored after deactivation so the group is opaque when next shown without a
        // fade.
        target.alpha = 1;
		yield return new WaitForEndOfFrame();
    }

    private IEnumerator FadeIn(CanvasGroup target)
    {
        target.alpha = 0;
        target.gameObject.SetActive(true);
        float speed = Time.unscaledDeltaTime / .3f;

        while (target.alpha <= .99f)
        {
            target.alpha += speed;
            yield return new WaitForEndOfFrame();
        }
        target.alpha = 1;
		yield return new WaitForEndOfFrame();
    }
    public class FadeParameters
    {
        public CanvasGroup from;
        public CanvasGroup to;

        public FadeParameters(CanvasGroup _from, CanvasGroup _to)
        {
            from = _from;
            to = _to;
        }
    }
}
