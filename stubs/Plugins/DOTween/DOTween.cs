// Replacement for DOTween (DG.Tweening): DOTween.To and DOTween.Sequence, plus the shared tweener factories.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// Only the float overload of To exists here; DOTween also has To for int, Vector3, Color
        /// and more.
        /// </summary>
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(null, getter, setter, endValue, duration);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static TweenerCore<float, float, FloatOptions> Float(object target, DOGetter<float> getter, DOSetter<float> setter,
            float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, getter, setter, endValue, duration,
                (s, e, p) => s + (e - s) * p);
        }

        // Tweens the axes picked by `axes` (x, y, z) towards endValue; the other axes keep their current value.
        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector(object target, DOGetter<Vector3> getter,
            DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping, bool x = true, bool y = true, bool z = true)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, getter, setter, endValue, duration, (s, e, p) =>
            {
                Vector3 v = getter();
                if (x)
                {
                    v.x = Step(s.x, e.x, p, snapping);
                }
                if (y)
                {
                    v.y = Step(s.y, e.y, p, snapping);
                }
                if (z)
                {
                    v.z = Step(s.z, e.z, p, snapping);
                }
                return v;
            });
        }

        // Tweens a colour; alphaOnly keeps the current r, g, b (DOFade).
        internal static TweenerCore<Color, Color, ColorOptions> Colour(object target, DOGetter<Color> getter,
            DOSetter<Color> setter, Color endValue, float duration, bool alphaOnly)
        {
            return new TweenerCore<Color, Color, ColorOptions>(target, getter, setter, endValue, duration, (s, e, p) =>
            {
                Color c = alphaOnly ? getter() : new Color(s.r + (e.r - s.r) * p, s.g + (e.g - s.g) * p, s.b + (e.b - s.b) * p, 0f);
                c.a = s.a + (e.a - s.a) * p;
                return c;
            });
        }

        static float Step(float from, float to, float p, bool snapping)
        {
            float v = from + (to - from) * p;
            return snapping ? (float)Math.Round(v) : v;
        }
    }
}
