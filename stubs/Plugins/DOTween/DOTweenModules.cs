// Replacement for DOTween's UI and Sprite modules (DG.Tweening): fades, colours and fill amounts.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's UI module has many more shortcuts, such as DOAnchorPos; only these exist here.
    /// </summary>
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Text target, Color endValue, float duration)
        {
            return DOTween.Colour(target, () => target.color, c => target.color = c, endValue, duration, false);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.Colour(target, () => target.color, c => target.color = c, new Color(0f, 0f, 0f, endValue), duration, true);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Min(1f, Math.Max(0f, endValue));
            return DOTween.Float(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);
        }
    }

    /// <summary>
    /// Only DOFade exists here; DOTween's sprite module also has DOColor.
    /// </summary>
    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Colour(target, () => target.color, c => target.color = c, new Color(0f, 0f, 0f, endValue), duration, true);
        }
    }
}
