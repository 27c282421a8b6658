// Replacement for DOTween (DG.Tweening): tween settings and sequence building; each returns its receiver.
namespace DG.Tweening
{
    /// <summary>
    /// Nothing here checks for a null or killed tween, so a null receiver throws
    /// NullReferenceException, while DOTween's settings and sequence methods return the receiver
    /// untouched when it is null or killed.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.ease = ease;
            t.overshoot = overshoot;
            return t;
        }

        // loops -1 = infinite.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t) where T : Tween
        {
            t.autoKill = true;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // Adds the tween at the end of the sequence.
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.lastTweenTime = s.duration;
            s.Insert(s.duration, t, null);
            return s;
        }

        // Adds the tween at the start time of the last appended tween (they run together).
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.lastTweenTime, t, null);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Insert(s.duration, null, callback);
            return s;
        }
    }
}
