// Replacement for DOTween (DG.Tweening): Sequence, a timeline of tweens and callbacks that it plays itself.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public double at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        // Kept in order of start time (ties in order of adding).
        readonly List<Item> items = new List<Item>();
        double intervalEnd;
        double lastStart;
        int curLoop;

        internal Sequence()
        {
        }

        /// <summary>The end of the last item, or of the last appended interval.</summary>
        internal override double Duration
        {
            get
            {
                double end = intervalEnd;
                foreach (Item it in items)
                {
                    end = Math.Max(end, it.at + (it.tween != null ? it.tween.delay + it.tween.Full : 0));
                }
                return end;
            }
        }

        public Sequence Append(Tween t)
        {
            lastStart = Duration;
            return Add(lastStart, t, null);
        }

        /// <summary>Starts with the last tween added.</summary>
        public Sequence Join(Tween t)
        {
            return Add(lastStart, t, null);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            lastStart = atPosition;
            return Add(atPosition, t, null);
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Add(Duration, null, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            return Add(atPosition, null, callback);
        }

        public Sequence AppendInterval(float interval)
        {
            intervalEnd = Duration + interval;
            return this;
        }

        Sequence Add(double at, Tween t, TweenCallback callback)
        {
            if (t != null)
            {
                // From now on only this sequence drives it; the runner drops it.
                t.parent = this;
            }
            int i = items.Count;
            while (i > 0 && items[i - 1].at > at)
            {
                i--;
            }
            items.Insert(i, new Item { at = at, tween = t, callback = callback });
            return this;
        }

        internal override void Render(double to)
        {
            started = true;
            playedOnce = true;
            bool done = Split(to, out int loop, out double pos);
            // A jump over many loops skips an even number of them: they end where they began.
            if (loop - curLoop > 2)
            {
                curLoop += (loop - curLoop - 2) / 2 * 2;
            }
            while (curLoop < loop)
            {
                if (!Move(Duration))
                {
                    return;
                }
                curLoop++;
                ResetItems(loopType == LoopType.Restart);
            }
            if (Move(pos))
            {
                Reached(to, loop, pos, done);
            }
        }

        /// <summary>
        /// Brings the items to a time within the current loop; callbacks fire once per loop when it
        /// reaches their time (not on the way back of a yoyo). False when the sequence got killed.
        /// </summary>
        bool Move(double p)
        {
            bool back = loopType == LoopType.Yoyo && curLoop % 2 == 1;
            if (back)
            {
                p = Duration - p;
            }
            Item[] list = items.ToArray();
            for (int n = 0; n < list.Length; n++)
            {
                Item it = list[back ? list.Length - 1 - n : n];
                if (it.tween == null)
                {
                    if (!back && !it.fired && it.at <= p + Eps)
                    {
                        it.fired = true;
                        if (!Call(it.callback))
                        {
                            return false;
                        }
                    }
                }
                else if (it.tween.active)
                {
                    double ct = p - it.at - it.tween.delay;
                    if (ct < -Eps && !it.tween.started)
                    {
                        continue;
                    }
                    ct = Math.Min(Math.Max(ct, 0), it.tween.Full);
                    if (!it.tween.started || ct != it.tween.time)
                    {
                        it.tween.Render(ct);
                    }
                }
                if (!active)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Re-arms the callbacks and, if asked, sends the tweens back to their start (last first).</summary>
        void ResetItems(bool tweens)
        {
            for (int n = items.Count - 1; n >= 0; n--)
            {
                Item it = items[n];
                it.fired = false;
                if (tweens && it.tween != null && it.tween.active && it.tween.started)
                {
                    it.tween.Reset();
                }
            }
        }

        internal override void Reset()
        {
            base.Reset();
            curLoop = 0;
            ResetItems(true);
        }

        internal override void Killed()
        {
            foreach (Item it in items)
            {
                if (it.tween != null)
                {
                    it.tween.Kill();
                }
            }
        }
    }
}
