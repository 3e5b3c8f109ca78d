// Stand-in for DOTween's shortcut methods: each makes a tween on one property of its target.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform t, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration) =>
            Tweener.Make(t, duration, () => { Vector3 from = get(), to = end(from); return p => set(Vector3.Lerp(from, to, p)); });

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, () => t.localPosition, v => t.localPosition = v, _ => endValue, duration);
        /// <summary>
        /// snapping is ignored, so the value is never rounded to whole numbers as DOTween does when
        /// it is true; the snapping argument of the anchor and size shortcuts below is ignored the
        /// same way.
        /// </summary>
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Vector(t, () => t.position, v => t.position = v, from => new Vector3(from.x, endValue, from.z), duration);

        /// <summary>Shakes out from the start and back: a punch ends where it began.</summary>
        static Tweener Punch(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration) =>
            Tweener.Make(t, duration, () => { Vector3 from = get(); return p => set(from + punch * ((float)Math.Sin(p * Math.PI) * (1 - p))); });
        /// <summary>
        /// vibrato and elasticity are ignored: the punch is one swell out and back rather than the
        /// vibrating shake DOTween makes with that many vibrations.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) =>
            Punch(t, () => t.localPosition, v => t.localPosition = v, punch, duration);
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Punch(t, () => t.localScale, v => t.localScale = v, punch, duration);

        /// <summary>
        /// In Fast mode the rotation starts from no rotation, not from the transform's current one
        /// as in DOTween, so an already rotated transform jumps at the first step.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Tweener.Make(t, duration, () =>
            {
                Quaternion from = t.rotation;
                return p => t.rotation = mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(endValue * p) * from : Quaternion.Euler(endValue * p);
            });

        /// <summary>Through the waypoints in straight lines, from where the transform stands.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            Tweener.Make<Vector3, Path, PathOptions>(t, duration, () =>
            {
                var points = new Vector3[path.Length + 1];
                points[0] = t.localPosition;
                path.CopyTo(points, 1);
                return p =>
                {
                    float at = p * (points.Length - 1);
                    int i = Math.Min((int)at, points.Length - 2);
                    t.localPosition = Vector3.Lerp(points[i], points[i + 1], at - i);
                };
            });

        public static Tweener DORect(this Camera c, Rect endValue, float duration) =>
            Tweener.Make(c, duration, () =>
            {
                Rect from = c.rect;
                return p => c.rect = new Rect(Mathf.Lerp(from.x, endValue.x, p), Mathf.Lerp(from.y, endValue.y, p),
                    Mathf.Lerp(from.width, endValue.width, p), Mathf.Lerp(from.height, endValue.height, p));
            });

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            Tweener.Make(r, duration, () => { Color from = r.color; return p => r.color = new Color(from.r, from.g, from.b, Mathf.Lerp(from.a, endValue, p)); });

        /// <summary>Sends the target's running tweens to their end.</summary>
        public static int DOComplete(this Component target)
        {
            int count = 0;
            foreach (Tween t in DOTween.running.ToArray())
                if (ReferenceEquals(t.target, target) && !t.killed) { t.Complete(); count++; }
            return count;
        }
    }

    public static class ShortcutExtensions46
    {
        static Tweener Anchor(RectTransform rt, Func<Vector2, Vector2> end, float duration) =>
            Tweener.Make(rt, duration, () => { Vector2 from = rt.anchoredPosition, to = end(from); return p => rt.anchoredPosition = Vector2.Lerp(from, to, p); });

        public static Tweener DOAnchorPos(this RectTransform rt, Vector2 endValue, float duration, bool snapping = false) => Anchor(rt, _ => endValue, duration);
        public static Tweener DOAnchorPosX(this RectTransform rt, float endValue, float duration, bool snapping = false) => Anchor(rt, f => new Vector2(endValue, f.y), duration);
        public static Tweener DOAnchorPosY(this RectTransform rt, float endValue, float duration, bool snapping = false) => Anchor(rt, f => new Vector2(f.x, endValue), duration);
        public static Tweener DOSizeDelta(this RectTransform rt, Vector2 endValue, float duration, bool snapping = false) =>
            Tweener.Make(rt, duration, () => { Vector2 from = rt.sizeDelta; return p => rt.sizeDelta = Vector2.Lerp(from, endValue, p); });

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            Tweener.Make(g, duration, () => { float from = g.alpha; return p => g.alpha = Mathf.Lerp(from, endValue, p); });
        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            Tweener.Make(g, duration, () => { Color from = g.color; return p => g.color = new Color(from.r, from.g, from.b, Mathf.Lerp(from.a, endValue, p)); });
        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            Tweener.Make(g, duration, () => { Color from = g.color; return p => g.color = Color.Lerp(from, endValue, p); });
        public static Tweener DOFillAmount(this Image i, float endValue, float duration) =>
            Tweener.Make(i, duration, () => { float from = i.fillAmount; return p => i.fillAmount = Mathf.Lerp(from, endValue, p); });
    }
}
