// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO* methods the game's scripts
// call on engine components, each a tween of one property with the component as its target.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return DOTween.Play(target, duration, () => from = target.localScale,
                e => target.localScale = Lerp(from, endValue, e));
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping)
        {
            Vector3 from = default(Vector3);
            return DOTween.Play(target, duration, () => from = target.localPosition,
                e => target.localPosition = Snap(Lerp(from, endValue, e), snapping));
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return DOTween.Play(target, duration, () => from = target.localPosition.y, e =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = Snap(new Vector3(p.x, Lerp(from, endValue, e), p.z), snapping);
            });
        }

        /// <summary>
        /// The mode argument is ignored and the Euler angles are always lerped as given, which
        /// matches DOTween only for FastBeyond360, the one RotateMode this stub defines.
        /// </summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = default(Vector3);
            return DOTween.Play(target, duration, () => from = target.localEulerAngles,
                e => target.localEulerAngles = Lerp(from, endValue, e));
        }

        /// <summary>The scale swings vibrato half-times towards punch (the way back scaled by
        /// elasticity), fading out, and ends where it started.</summary>
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 from = default(Vector3);
            return DOTween.Play(target, duration, () => from = target.localScale, e =>
            {
                float swing = (float)System.Math.Sin(e * vibrato * System.Math.PI);
                if (swing < 0f) swing *= elasticity;
                target.localScale = Lerp(from, new Vector3(from.x + punch.x, from.y + punch.y, from.z + punch.z), swing * (1f - e));
            }).SetEase(Ease.Linear);
        }

        /// <summary>
        /// DOTween's DOAnchorPosX also takes an optional snapping flag; this stub has none and
        /// never rounds the x position.
        /// </summary>
        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Play(target, duration, () => from = target.anchoredPosition.x,
                e => target.anchoredPosition = new Vector2(Lerp(from, endValue, e), target.anchoredPosition.y));
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Play(target, duration, () => from = target.alpha,
                e => target.alpha = Lerp(from, endValue, e));
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = endValue;
            return DOTween.Play(target, duration, () => from = target.color, e => target.color = new Color(
                Lerp(from.r, endValue.r, e), Lerp(from.g, endValue.g, e), Lerp(from.b, endValue.b, e), Lerp(from.a, endValue.a, e)));
        }

        public static Tween DOValue(this Slider target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Play(target, duration, () => from = target.value,
                e => target.value = Lerp(from, endValue, e));
        }

        /// <summary>Kills the target's tweens without running their OnComplete.</summary>
        public static int DOKill(this Component target)
        {
            // There is no complete parameter here, unlike DOTween's DOKill(bool complete = false),
            // so a caller wanting the end values must call DOComplete instead.
            return DOTween.ForTarget(target, false);
        }

        /// <summary>Sends the target's tweens to their end and runs their OnComplete.</summary>
        public static int DOComplete(this Component target)
        {
            return DOTween.ForTarget(target, true);
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.z, b.z, e));
        }

        /// <summary>Lands exactly on the end value (callers compare alpha with 1).</summary>
        private static float Lerp(float a, float b, float e)
        {
            return e == 1f ? b : a + (b - a) * e;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)System.Math.Round(v.x), (float)System.Math.Round(v.y), (float)System.Math.Round(v.z)) : v;
        }
    }
}
