// Replacement for DOTween (DG.Tweening): the shortcuts on Transform, RectTransform, Image, Text and Component.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Builds a tweener over a getter and setter. The start value is read when the tween starts;
        /// endFromStart, if given, then works out the end from it.
        /// </summary>
        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T> endFromStart = null)
        {
            Tweener tw = new Tweener(target, duration);
            T start = default(T);
            tw.startup = () =>
            {
                start = get();
                if (endFromStart != null)
                {
                    end = endFromStart(start);
                }
            };
            tw.apply = f => set(f == 0 ? start : f == 1 ? end : lerp(start, end, f));
            tw.from = () =>
            {
                start = end;
                end = get();
                set(start);
            };
            return tw;
        }

        static float Snap(float x, bool snapping)
        {
            return snapping ? (float)Math.Round(x) : x;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
        }

        /// <summary>Tweens one axis (0 x, 1 y) of a vector property.</summary>
        static Tweener Axis(object target, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration, bool snapping)
        {
            return Make(target, () => axis == 0 ? get().x : get().y, x =>
            {
                Vector3 v = get();
                if (axis == 0)
                {
                    v.x = Snap(x, snapping);
                }
                else
                {
                    v.y = Snap(x, snapping);
                }
                set(v);
            }, end, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration, false);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }

        /// <summary>
        /// Tweens Euler angles: WorldAxisAdd adds the given angles, FastBeyond360 goes to them the
        /// full way (720 is two turns), Fast takes the shortest way on each axis.
        /// </summary>
        static Tweener Rotate(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration, RotateMode mode)
        {
            return Make(target, () => get().eulerAngles, v => set(Quaternion.Euler(v)), end, duration, Vector3.LerpUnclamped, s =>
            {
                if (mode == RotateMode.WorldAxisAdd)
                {
                    return s + end;
                }
                if (mode == RotateMode.FastBeyond360)
                {
                    return end;
                }
                return s + new Vector3(Shortest(s.x, end.x), Shortest(s.y, end.y), Shortest(s.z, end.z));
            });
        }

        static float Shortest(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        /// <summary>Moves to endValue in numJumps hops of jumpPower height (fewer than 1 counts as 1).</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            return Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, (s, e, f) =>
            {
                float hop = f * jumps - (float)Math.Floor(f * jumps);
                return Vector3.LerpUnclamped(s, e, f) + new Vector3(0, jumpPower * Mathf.Sin(hop * Mathf.PI), 0);
            });
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), duration, strength, vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Shake(target, () => target.localScale, v => target.localScale = v, duration, strength, vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Shake(target, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), duration, strength, vibrato, randomness, fadeOut);
        }

        /// <summary>
        /// Shakes through vibrato-per-second random offsets, each turned about 180 degrees (give or
        /// take randomness) from the last, fading out if asked, and ends where it started.
        /// </summary>
        static Tweener Shake(Transform target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[n + 1];
            return Make(target, get, set, Vector3.zero, duration, (s, e, f) =>
            {
                float x = Mathf.Clamp(f, 0, 1) * n;
                int i = Math.Min((int)x, n - 1);
                return s + Vector3.LerpUnclamped(points[i], points[i + 1], x - i);
            }, s =>
            {
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 1; i < n; i++)
                {
                    float a = angle * Mathf.PI / 180;
                    float size = fadeOut ? 1 - (float)i / n : 1;
                    points[i] = new Vector3(strength.x * Mathf.Cos(a), strength.y * Mathf.Sin(a), strength.z * Mathf.Cos(a)) * size;
                    angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                }
                return s;
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.anchoredPosition, v => target.anchoredPosition = v, 1, endValue, duration, snapping);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Make(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Make(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration, Mathf.LerpUnclamped);
        }

        static Color WithAlpha(Color c, float a)
        {
            c.a = a;
            return c;
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, Mathf.LerpUnclamped);
        }

        /// <summary>Writes endValue over the current text, one more character as each share of the duration passes.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return Make(target, () => target.text ?? "", s => target.text = s, endValue ?? "", duration, (a, b, f) =>
            {
                int n = Math.Min(b.Length, Math.Max(0, (int)(f * b.Length)));
                return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
            });
        }

        /// <summary>Kills the top-level tweens of this component or its transform; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return ForTarget(target, t => true, t => t.Kill(complete));
        }

        public static int DOPause(this Component target)
        {
            return ForTarget(target, t => t.isPlaying && !t.isComplete, t => t.isPlaying = false);
        }

        public static int DOPlay(this Component target)
        {
            return ForTarget(target, t => !t.isPlaying && !t.isComplete, t => t.isPlaying = true);
        }

        static int ForTarget(Component target, Func<Tween, bool> match, Action<Tween> act)
        {
            object self = target;
            // This stub also matches tweens whose target is the component's transform, so DOKill,
            // DOPause or DOPlay called on any component of an object reach the tweens made by that
            // object's transform shortcuts. DOTween's own versions of these calls match only the
            // given component itself, as a target or an id.
            object tr = target.transform;
            int count = 0;
            foreach (Tween t in new List<Tween>(TweenRunner.Live()))
            {
                if (t.active && t.parent == null && (t.target == self || t.target == tr) && match(t))
                {
                    act(t);
                    count++;
                }
            }
            return count;
        }
    }
}
