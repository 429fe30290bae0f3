// Stand-in for DOTween (DG.Tweening): the shortcut tweens on Transform and the UI and Sprite modules'
// fades. Each tween targets its component, so DOKill and DOTween.Kill find it. Not DOTween's code.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static T On<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        /// <summary>
        /// The snapping argument is ignored in this stub, so values are never rounded to whole
        /// numbers, unlike DOTween.
        /// </summary>
        public static TweenerCore<Vector3> DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            On(DOTween.To(() => t.position, v => t.position = v, endValue, duration), t);
        public static TweenerCore<Vector3> DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            On(DOTween.To(() => t.localPosition, v => t.localPosition = v, endValue, duration), t);
        public static TweenerCore<float> DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            On(DOTween.To(() => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), endValue, duration), t);
        public static TweenerCore<float> DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            On(DOTween.To(() => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), endValue, duration), t);

        public static TweenerCore<Vector3> DOScale(this Transform t, Vector3 endValue, float duration) =>
            On(DOTween.To(() => t.localScale, v => t.localScale = v, endValue, duration), t);
        public static TweenerCore<Vector3> DOScale(this Transform t, float endValue, float duration) =>
            DOScale(t, new Vector3(endValue, endValue, endValue), duration);

        // Fast turns the short way round; the others go the way the numbers say.
        static Vector3 FixRotation(Vector3 from, Vector3 to, RotateMode mode)
        {
            if (mode != RotateMode.Fast) return mode == RotateMode.FastBeyond360 ? to : from + to;
            for (int i = 0; i < 3; i++)
            {
                float d = Mathf.Repeat(to[i] - from[i] + 180f, 360f) - 180f;
                to[i] = from[i] + d;
            }
            return to;
        }

        public static TweenerCore<Vector3> DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            On(new TweenerCore<Vector3>(() => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b,
                (from, to) => FixRotation(from, to, mode)), t);
        public static TweenerCore<Vector3> DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            On(new TweenerCore<Vector3>(() => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b,
                (from, to) => FixRotation(from, to, mode)), t);

        /// <summary>Shakes the rotation about where it is, easing out to rest there.</summary>
        public static TweenerCore<float> DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            Vector3 rest = t.localEulerAngles;
            // The randomness argument is ignored in this stub. The shake follows a fixed sine
            // along strength, vibrato times over the run, where DOTween shakes in random
            // directions.
            var tween = DOTween.To(() => 0f, p =>
            {
                float amp = fadeOut ? 1f - p : 1f;
                t.localEulerAngles = p >= 1f ? rest : rest + strength * (amp * (float)Math.Sin(p * vibrato * 2 * Math.PI));
            }, 1f, duration);
            tween.m_Ease = Ease.Linear;
            return On(tween, t);
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);

        // UI module
        static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        public static TweenerCore<Color> DOFade(this Graphic target, float endValue, float duration) =>
            On(DOTween.ToColor(() => target.color, c => target.color = c, Alpha(target.color, endValue), duration), target);
        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration) =>
            On(DOTween.ToColor(() => target.color, c => target.color = c, endValue, duration), target);
        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration) =>
            On(DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration), target);

        // Sprite module
        public static TweenerCore<Color> DOFade(this SpriteRenderer target, float endValue, float duration) =>
            On(DOTween.ToColor(() => target.color, c => target.color = c, Alpha(target.color, endValue), duration), target);
        public static TweenerCore<Color> DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            On(DOTween.ToColor(() => target.color, c => target.color = c, endValue, duration), target);
    }
}
