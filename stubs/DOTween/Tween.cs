// Replacement for DOTween (DG.Tweening): the tween base class, tweeners, their settings and the shared types.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutBack, OutBounce, InQuint, InQuart }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd }

    /// <summary>
    /// A tween runs on a timeline of Duration * loops seconds (after its delay). Top-level tweens
    /// are stepped by the runner; tweens inside a sequence are rendered by it.
    /// </summary>
    public abstract class Tween
    {
        // Times within this of a mark count as reaching it, so 60 frames of 1/30 s make 2 s.
        internal const double Eps = 1e-5;

        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float delay;
        internal double delayLeft;
        internal bool unscaled;
        internal bool autoKill = true;
        internal bool isPlaying = true;
        internal bool started;
        internal bool isComplete;
        internal double time;
        internal int completedLoops;
        internal TweenCallback onComplete;
        internal Sequence parent;
        internal int bornFrame;

        public bool active { get; internal set; }
        public bool playedOnce { get; internal set; }
        /// <summary>Time within the current loop.</summary>
        public float position { get; internal set; }

        internal Tween()
        {
            active = true;
            bornFrame = Time.frameCount;
            TweenRunner.Get().tweens.Add(this);
        }

        public int CompletedLoops()
        {
            return completedLoops;
        }

        public bool IsComplete()
        {
            return isComplete;
        }

        internal virtual double Duration => duration;
        internal int LoopCount => loops < 0 ? int.MaxValue : Math.Max(1, loops);
        internal double Full => Duration * LoopCount;

        /// <summary>Moves the tween to a time on its whole timeline (loops included).</summary>
        internal abstract void Render(double to);

        internal void Step(double dt)
        {
            if (!active || !isPlaying || isComplete)
            {
                return;
            }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > Eps)
                {
                    return;
                }
                dt = Math.Max(0, -delayLeft);
                delayLeft = 0;
            }
            Render(Math.Min(time + dt, Full));
            if (active && isComplete && autoKill)
            {
                Kill();
            }
        }

        /// <summary>Splits a timeline time into a loop and the time within it; true at the end.</summary>
        internal bool Split(double to, out int loop, out double pos)
        {
            double d = Duration;
            if (to + Eps >= Full)
            {
                loop = LoopCount - 1;
                pos = d;
                return true;
            }
            loop = d > 0 ? (int)Math.Min(Math.Floor((to + Eps) / d), LoopCount - 1) : 0;
            pos = Math.Max(0, to - loop * d);
            return false;
        }

        /// <summary>Records the progress once rendered and fires OnComplete on arriving at the end.</summary>
        internal void Reached(double to, int loop, double pos, bool done)
        {
            time = to;
            position = (float)pos;
            completedLoops = done ? LoopCount : loop;
            if (done && !isComplete)
            {
                isComplete = true;
                Call(onComplete);
            }
        }

        internal bool Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return true;
            }
            try
            {
                callback();
                return true;
            }
            catch (Exception e)
            {
                Fail(e);
                return false;
            }
        }

        /// <summary>Safe mode: a throwing setter or callback is printed and kills its tween.</summary>
        internal void Fail(Exception e)
        {
            Console.Out.WriteLine("DOTween: " + e.GetType().Name + " in a tween, which is killed: " + (e.Message ?? "").Replace('\n', ' ').Replace('\r', ' '));
            Kill();
        }

        /// <summary>Back to position 0 and loop 0, with the targets at their start values.</summary>
        internal virtual void Reset()
        {
            time = 0;
            position = 0;
            completedLoops = 0;
            isComplete = false;
        }

        internal virtual void Killed()
        {
        }

        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete && !isComplete)
            {
                Render(Full);
            }
            active = false;
            isPlaying = false;
            Killed();
        }

        public void Rewind()
        {
            if (active)
            {
                Reset();
                delayLeft = delay;
                isPlaying = false;
            }
        }

        public void Restart()
        {
            if (active)
            {
                Reset();
                delayLeft = delay;
                isPlaying = true;
            }
        }
    }

    /// <summary>
    /// Tweens one value of a target. startup reads the start value from the target when the tween
    /// starts; apply sets the target at an eased fraction (0 start, 1 end).
    /// </summary>
    public sealed class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;
        internal Action from;
        internal bool isFrom;

        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }

        internal override void Render(double to)
        {
            bool done = Split(to, out int loop, out double pos);
            double f = duration > 0 ? pos / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                f = 1 - f;
            }
            try
            {
                if (!started)
                {
                    started = true;
                    playedOnce = true;
                    if (!isFrom)
                    {
                        startup();
                    }
                }
                apply(Eval(ease, (float)f));
            }
            catch (Exception e)
            {
                Fail(e);
                return;
            }
            Reached(to, loop, pos, done);
        }

        internal override void Reset()
        {
            base.Reset();
            if (started)
            {
                try
                {
                    apply(0);
                }
                catch (Exception e)
                {
                    Fail(e);
                }
            }
        }

        internal static float Eval(Ease ease, float f)
        {
            if (f <= 0)
            {
                return 0;
            }
            if (f >= 1)
            {
                return 1;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return f;
                case Ease.OutBack:
                    f -= 1;
                    return f * f * (2.70158f * f + 1.70158f) + 1;
                case Ease.OutBounce:
                    if (f < 1 / 2.75f)
                    {
                        return 7.5625f * f * f;
                    }
                    if (f < 2 / 2.75f)
                    {
                        f -= 1.5f / 2.75f;
                        return 7.5625f * f * f + 0.75f;
                    }
                    if (f < 2.5f / 2.75f)
                    {
                        f -= 2.25f / 2.75f;
                        return 7.5625f * f * f + 0.9375f;
                    }
                    f -= 2.625f / 2.75f;
                    return 7.5625f * f * f + 0.984375f;
                case Ease.InQuint:
                    return f * f * f * f * f;
                case Ease.InQuart:
                    return f * f * f * f;
                default:
                    return f * (2 - f);
            }
        }
    }

    /// <summary>Chained settings; each returns the tween with its own type.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 (or int.MaxValue) loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            t.delayLeft = delay;
            return t;
        }

        /// <summary>True steps the tween by unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        /// <summary>Sends the target to the given value now and plays from there to the value it had.</summary>
        public static Tweener From(this Tweener t)
        {
            if (!t.started && !t.isFrom)
            {
                t.from();
                t.isFrom = true;
            }
            return t;
        }
    }
}
