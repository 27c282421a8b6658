// Replacement for DOTween (DG.Tweening): tweens advanced by the engine stand-in's game time.
// Tween is the common base of tweeners and sequences: delay, loops, ease, callbacks and the clock.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal object target;            // the tweened object; a destroyed UnityEngine.Object kills the tween (safe mode)
        internal float delay;
        internal float duration;
        internal int loops = 1;            // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal float overshoot = 1.70158f;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool active = true;       // false once killed
        internal bool isPlaying = true;    // tweens auto-play
        internal bool autoKill = true;
        internal bool isComplete;
        internal bool started;
        internal Sequence owner;           // set when nested in a sequence (the sequence drives it)
        internal double elapsed;           // time since the tween began, delay included (double: a second of 1/60 frames adds up to a full second)

        internal Tween()
        {
            TweenManager.Add(this);
        }

        // Delay plus every loop; infinite for endless loops.
        internal double FullDuration
        {
            get { return loops < 0 ? double.PositiveInfinity : (double)delay + (double)duration * loops; }
        }

        internal void Update(float deltaTime)
        {
            GoTo(elapsed + deltaTime);
        }

        // Moves the tween to the given time (delay included), applies it and fires its callbacks.
        internal void GoTo(double time)
        {
            if (!active || isComplete)
            {
                return;
            }
            if (target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                MarkKilled();
                return;
            }
            elapsed = Math.Min(time, FullDuration);
            if (elapsed < delay)
            {
                return;
            }
            double t = elapsed - delay;
            if (!started)
            {
                started = true;
                Startup();
            }
            bool done = loops >= 0 && t >= (double)duration * loops;
            Apply(t, done);
            if (!active)
            {
                return;
            }
            Fire(onUpdate);
            if (!active || !done)
            {
                return;
            }
            isComplete = true;
            Fire(onComplete);
            if (owner == null && autoKill)
            {
                MarkKilled();
            }
        }

        // Reads start values when the tween first plays.
        internal virtual void Startup()
        {
        }

        // Sets the tween's state for time t after the delay; done is true at the end of the last loop.
        internal abstract void Apply(double t, bool done);

        internal void MarkKilled()
        {
            active = false;
        }

        // Like DOTween's safe mode: an error in a callback is logged and play goes on.
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("An error inside a tween callback was taken care of > " + e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        // Eased progress 0..1 of the current loop for time t (Yoyo loops run backwards on odd passes).
        internal float Progress(double t, bool done)
        {
            float p;
            if (done)
            {
                p = loopType == LoopType.Yoyo && (loops - 1) % 2 == 1 ? 0f : 1f;
            }
            else if (duration <= 0f)
            {
                p = 1f;
            }
            else
            {
                int loop = (int)Math.Floor(t / duration);
                p = (float)((t - (double)loop * duration) / duration);
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    p = 1f - p;
                }
            }
            return EaseManager.Evaluate(ease, p, overshoot);
        }
    }
}
