// Stand-in for DOTween (DG.Tweening), which no registry serves: linear moves along x, advanced
// once a frame by a kept object's Update, as shared/design.md describes.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public class Tweener
    {
        internal Transform target;
        internal float from, to, duration, elapsed;
        internal object id;
        internal bool paused;
        internal TweenCallback onComplete;

        public Tweener SetId(object id)
        {
            this.id = id;
            return this;
        }

        /// <summary>
        /// The ease is ignored and every tween here moves linearly, while DOTween shapes the motion
        /// by the chosen curve, OutQuad by default.
        /// </summary>
        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        private static GameObject runner;

        public static void Init()
        {
            if (!runner)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<TweenRunner>();
                Object.DontDestroyOnLoad(runner);
            }
        }

        public static void Pause(object id) { tweens.FindAll(t => Equals(t.id, id)).ForEach(t => t.paused = true); }
        public static void Play(object id) { tweens.FindAll(t => Equals(t.id, id)).ForEach(t => t.paused = false); }

        /// <summary>
        /// complete is ignored, so the tweens stop where they are; DOTween, given true, first sends
        /// them to their end and fires OnComplete.
        /// </summary>
        public static void Kill(object id, bool complete)
        {
            tweens.RemoveAll(t => Equals(t.id, id));
        }
    }

    public static class ShortcutExtensions
    {
        // Plays from its creation, from where the transform is now.
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            Tweener tween = new Tweener { target = target, from = target.position.x, to = endValue, duration = duration };
            DOTween.tweens.Add(tween);
            return tween;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tweener tween in DOTween.tweens.ToArray())
            {
                if (!tween.target)
                {
                    DOTween.tweens.Remove(tween);
                    continue;
                }
                if (tween.paused || !DOTween.tweens.Contains(tween))
                {
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                float done = tween.duration > 0 ? Mathf.Clamp01(tween.elapsed / tween.duration) : 1;
                Vector3 position = tween.target.position;
                position.x = tween.from + (tween.to - tween.from) * done;
                tween.target.position = position;
                if (done >= 1)
                {
                    DOTween.tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}
