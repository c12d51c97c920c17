using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    {
        /// <summary>
        /// Waits until the tween is killed or complete.
        /// Doesn't wait for infinite loops.
        /// </summary>
        public class WaitForCompletion : CustomYieldInstruction
        {
            private readonly Tween t;
            /// <summary>
            /// Ends once the tween is killed or complete. The constructor stores the tween
            /// unchecked, so a null tween throws here on the first check.
            /// </summary>
            public override bool keepWaiting => t.active && !t.IsComplete();

            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }
        }

        /// <summary>
        /// Waits until the tween is killed or rewinded.
        /// In case of tweens with loops, waits until the tween is killed or rewinded
        /// </summary>
        public class WaitForRewind : CustomYieldInstruction
        {
            private readonly Tween t;
            /// <summary>
            /// playedOnce keeps a tween that has not started from counting as rewound; the product
            /// is zero only when position is back at zero.
            /// </summary>
            public override bool keepWaiting => t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0);

            public WaitForRewind(Tween tween)
            {
                t = tween;
            }
        }

        /// <summary>
        /// Waits until the tween is killed.
        /// Will wait forever in case of infinite loops, unless you kill the tween
        /// </summary>
        public class WaitForKill : CustomYieldInstruction
        {
            private readonly Tween t;
            public override bool keepWaiting => t.active;

            public WaitForKill(Tween tween)
            {
                t = tween;
            }
        }

        /// <summary>
        /// Waits until the tween is killed or the given amount of loops have elapsed.
        /// </summary>
        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly int elapsedLoops;
            /// <summary>
            /// An elapsedLoops of zero or less ends the wait on the first check.
            /// </summary>
            public override bool keepWaiting => t.active && t.CompletedLoops() < elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }
        }

        /// <summary>
        /// Waits until the tween is killed or the given position (loops included, loop cycles count as 1 unit)
        /// has been reached
        /// </summary>
        public class WaitForPosition : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly float position;
            /// <summary>
            /// Position is scaled by loop count: position 0.5 after one completed loop gives 0.5 *
            /// 2 = 1.0.
            /// </summary>
            public override bool keepWaiting => t.active && t.position * (t.CompletedLoops() + 1) < position;

            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }
        }

        /// <summary>
        /// Waits until the tween is killed or starts
        /// </summary>
        public class WaitForStart : CustomYieldInstruction
        {
            private readonly Tween t;
            /// <summary>
            /// Ends as soon as the tween has played once, even if paused afterwards.
            /// </summary>
            public override bool keepWaiting => t.active && !t.playedOnce;

            public WaitForStart(Tween tween)
            {
                t = tween;
            }
        }
    }
}
