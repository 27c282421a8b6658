// Replacement for MoreMountains.Tools (MMFade): a coroutine fading a CanvasGroup's alpha over game time.
using System.Collections;
using UnityEngine;

namespace MoreMountains.Tools
{
    public static class MMFade
    {
        // Smooth-steps the alpha from its current value to targetAlpha over duration seconds, one step a frame.
        public static IEnumerator FadeCanvasGroup(CanvasGroup target, float duration, float targetAlpha)
        {
            if (target == null)
            {
                yield break;
            }
            float startAlpha = target.alpha;
            float t = 0f;
            while (t < 1f)
            {
                if (target == null)
                {
                    yield break;
                }
                float s = t * t * (3f - 2f * t);
                target.alpha = startAlpha + (targetAlpha - startAlpha) * s;
                t += Time.deltaTime / duration;
                yield return null;
            }
            target.alpha = targetAlpha;
        }
    }
}
