// Stand-in for DOTween (DG.Tweening): Transform.DOMove, ticked each frame by a hidden behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves the transform to endValue over duration seconds of scaled time, from where it is when
        /// the tween starts on the next frame, with DOTween's default ease (out-quad).</summary>
        public static void DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            TweenRunner.Add(new MoveTween { target = target, end = endValue, duration = duration, snapping = snapping });
        }
    }

    class MoveTween
    {
        public Transform target;
        public Vector3 start, end;
        public float duration, elapsed = -1f;
        public bool snapping;

        /// <summary>Returns false once finished.</summary>
        public bool Tick(float delta)
        {
            if (elapsed < 0f)
            {
                start = target.position;
                elapsed = 0f;
            }
            elapsed += delta;
            float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
            Vector3 position = start + (end - start) * (t * (2f - t));
            if (snapping)
                position = new Vector3(MathF.Round(position.x), MathF.Round(position.y), MathF.Round(position.z));
            target.position = position;
            return t < 1f;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<MoveTween> tweens = new List<MoveTween>();

        public static void Add(MoveTween tween)
        {
            if (instance == null)
                instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            instance.tweens.Add(tween);
        }

        void Update()
        {
            tweens.RemoveAll(t => t.target == null || !t.Tick(Time.deltaTime));
        }
    }
}
