// Stand-in for DOTween's shortcut extensions, written from the game's calls: each shortcut
// tweens one property of a Transform, RectTransform, SpriteRenderer, CanvasGroup or Image.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.x,
                x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.y,
                y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        /// <summary>
        /// Fast turns the shortest way to the end angles, FastBeyond360 goes the full way to
        /// them, and LocalAxisAdd adds the end value to the angles (again at each loop).
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 to = endValue;
                if (mode == RotateMode.LocalAxisAdd)
                    to = from + endValue;
                else if (mode == RotateMode.Fast)
                    to = from + new Vector3(DeltaAngle(from.x, endValue.x), DeltaAngle(from.y, endValue.y), DeltaAngle(from.z, endValue.z));
                return t => target.localEulerAngles = Lerp(from, to, t);
            }, mode == RotateMode.LocalAxisAdd);
        }

        /// <summary>
        /// Moves the position from where it is through each waypoint in turn, at even speed,
        /// straight from point to point: pathType, pathMode and resolution only shape curves and
        /// facing, which this stand-in leaves out.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            Tweener tween = null;
            tween = new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                // ends[i] is the distance along the path at which waypoint i is reached.
                float[] ends = new float[path.Length];
                float total = 0;
                for (int i = 0; i < path.Length; i++)
                {
                    total += Vector3.Distance(i == 0 ? start : path[i - 1], path[i]);
                    ends[i] = total;
                }
                int reached = -1;
                return t =>
                {
                    float d = t * total;
                    int i = 0;
                    while (i < path.Length - 1 && d > ends[i])
                        i++;
                    float segmentStart = i == 0 ? 0 : ends[i - 1];
                    float length = ends[i] - segmentStart;
                    target.position = Lerp(i == 0 ? start : path[i - 1], path[i], length > 0 ? (d - segmentStart) / length : 1);
                    while (reached + 1 < path.Length && d >= ends[reached + 1])
                    {
                        reached++;
                        tween.onWaypointChange?.Invoke(reached);
                    }
                };
            });
            return tween;
        }

        /// <summary>Kills the tweens on this transform, without calling OnComplete.</summary>
        public static void DOKill(this Transform target)
        {
            // Unlike DOTween, whose DOKill takes an optional complete flag and returns the number
            // of tweens it killed, this one takes no flag and returns nothing, so it can never
            // complete the tweens before killing them.
            DOTween.Kill(target);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return t => target.color = new Color(Lerp(from.r, endValue.r, t), Lerp(from.g, endValue.g, t), Lerp(from.b, endValue.b, t), Lerp(from.a, endValue.a, t));
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, duration, () => target.alpha, a => target.alpha = a, endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue);
        }

        /// <summary>Reads the value when the tween starts, then sets it from there to endValue.</summary>
        static Tweener To(UnityEngine.Object target, float duration, Func<float> getter, Action<float> setter, float endValue)
        {
            return new Tweener(target, duration, () =>
            {
                float from = getter();
                return t => setter(Lerp(from, endValue, t));
            });
        }

        static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = getter();
                return t => setter(Lerp(from, endValue, t));
            });
        }

        static Color WithAlpha(Color c, float a)
        {
            return new Color(c.r, c.g, c.b, a);
        }

        // Unclamped, so that the back eases overshoot.
        static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }
}
