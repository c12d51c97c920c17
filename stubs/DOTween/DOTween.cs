// Replacement for DOTween (DG.Tweening): the DOTween entry points and the hidden runner that steps tweens each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ShortcutExtensions.Make(null, () => getter(), v => setter(v), endValue, duration, Mathf.LerpUnclamped);
        }
    }

    /// <summary>
    /// The behaviour on the hidden "[DOTween]" object. It is made with the first tween and made
    /// again once destroyed; the tweens belong to it, so a new runner starts with none.
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner current;
        static readonly List<Tween> none = new List<Tween>();
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static TweenRunner Get()
        {
            if (current == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                current = go.AddComponent<TweenRunner>();
            }
            return current;
        }

        /// <summary>The top-level tweens of the live runner, if any.</summary>
        internal static List<Tween> Live()
        {
            return current == null ? none : current.tweens;
        }

        void Update()
        {
            // Tweens made during this frame (before this pass or in its callbacks) wait for the next one.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !t.isPlaying || t.bornFrame == Time.frameCount)
                {
                    continue;
                }
                try
                {
                    t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    t.Fail(e);
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }
}
