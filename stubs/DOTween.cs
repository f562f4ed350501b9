// Stand-in for DOTween (not here): a tween moves its target to the end value over its duration,
// driven by the engine's frame loop, then calls OnComplete.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        private readonly float _duration;
        private readonly Action<float> _apply;
        private float _elapsed;
        private TweenCallback _onComplete;

        internal Tween(float duration, Action<float> apply)
        {
            _duration = duration;
            _apply = apply;
            Host.tweens.Add(Step);
        }

        public Tween OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        private bool Step()
        {
            _elapsed += Time.deltaTime;
            // DOTween eases with OutQuad unless told otherwise; this stub moves linearly with
            // elapsed time.
            float t = _elapsed >= _duration - 1e-4f ? 1 : _elapsed / _duration;
            _apply(t);
            if (t < 1)
            {
                return true;
            }

            _onComplete?.Invoke();
            return false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(() => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(() => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = target.rotation, to = Quaternion.Euler(endValue);
            return new Tween(duration, t => target.rotation = Quaternion.Lerp(from, to, t));
        }

        /// <summary>
        /// Shakes around z, fading out when asked, and ends on the rotation it started from.
        /// </summary>
        public static Tween DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            Quaternion from = target.rotation;
            // The randomness argument is ignored and the shake is a fixed sine, whereas DOTween
            // shakes in random directions.
            return new Tween(duration, t => target.rotation = from * Quaternion.Euler(0, 0, t >= 1 ? 0 : strength * (fadeOut ? 1 - t : 1) * Mathf.Sin(t * vibrato * Mathf.PI)));
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = target.anchoredPosition;
            return new Tween(duration, t => target.anchoredPosition = Vector2.Lerp(from, endValue, t));
        }

        private static Tween Fade(Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            float from = get().a;
            return new Tween(duration, t =>
            {
                Color color = get();
                color.a = Mathf.Lerp(from, endValue, t);
                set(color);
            });
        }
    }
}
