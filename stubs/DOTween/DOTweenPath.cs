// Replacement for DOTween (DG.Tweening): DOTweenPath, the component that moves its transform along waypoints.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// On Start it makes a tween of its transform's position through the waypoints, an equal share
    /// of the duration each (with none it stays put). The tween is not auto-killed, so DORestart
    /// can replay it; DOPlay, DOPause, DORestart and DOKill do nothing before Start.
    /// </summary>
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1;
        Tween tween;

        void Start()
        {
            Transform t = transform;
            List<Vector3> points = new List<Vector3>();
            tween = ShortcutExtensions.Make(t, () => t.position, v => t.position = v, Vector3.zero, duration, (s, e, f) =>
            {
                float x = Mathf.Clamp(f, 0, 1) * (points.Count - 1);
                int i = Math.Min((int)x, points.Count - 2);
                return i < 0 ? s : Vector3.LerpUnclamped(points[i], points[i + 1], x - i);
            }, s =>
            {
                points.Clear();
                points.Add(s);
                points.AddRange(wps);
                return points[points.Count - 1];
            }).SetAutoKill(false);
        }

        public void DOPlay()
        {
            if (tween != null)
            {
                tween.Play();
            }
        }

        public void DOPause()
        {
            if (tween != null)
            {
                tween.Pause();
            }
        }

        public void DORestart()
        {
            if (tween != null)
            {
                tween.Restart();
            }
        }

        public void DOKill()
        {
            if (tween != null)
            {
                tween.Kill();
            }
        }
    }
}
