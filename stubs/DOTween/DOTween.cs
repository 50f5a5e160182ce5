// Stand-in for DOTween (DG.Tweening), which no package registry serves: tweens and sequences that run
// over time on the engine stand-in's frame loop. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack }

    public abstract class Tween
    {
        internal float duration;
        internal Ease ease = Ease.Unset;
        internal float elapsed;
        internal bool begun, killed;
        internal object target;

        /// <summary>
        /// includeLoops is ignored because tweens here never loop; for a tween that plays once,
        /// DOTween returns the same duration.
        /// </summary>
        public float Duration(bool includeLoops = true) { return duration; }

        /// <summary>Moves the tween to a time; false once it has ended.</summary>
        internal abstract void Goto(float time);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBack: { float u = t - 1; return 1 + u * u * (2.70158f * u + 1.70158f); }
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    /// <summary>A tween of one value: its start is read when it begins, as DOTween does.</summary>
    public class Tweener : Tween
    {
        private Func<Action<float>> _begin;
        private Action<float> _apply;

        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            _begin = begin;
        }

        internal override void Goto(float time)
        {
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            if (!begun) { begun = true; _apply = _begin(); }
            elapsed = Math.Min(time, duration);
            _apply(Evaluate(ease, duration <= 0 ? 1f : elapsed / duration));
        }
    }

    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, object>> _items = new List<KeyValuePair<float, object>>();
        private readonly HashSet<object> _called = new HashSet<object>();

        public Sequence Append(Tween t)
        {
            DOTween.Active.Remove(t);
            _items.Add(new KeyValuePair<float, object>(duration, t));
            duration += t.duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add(new KeyValuePair<float, object>(duration, callback));
            return this;
        }

        internal override void Goto(float time)
        {
            begun = true;
            elapsed = Math.Min(time, duration);
            foreach (KeyValuePair<float, object> item in _items)
            {
                if (item.Key > time + 1e-5f) break;
                if (item.Value is Tween t) { if (!t.killed) t.Goto(time - item.Key); }
                else if (_called.Add(item.Value)) ((TweenCallback)item.Value)();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Active = new List<Tween>();

        internal static T Play<T>(T t) where T : Tween
        {
            if (!Engine.FrameHooks.Contains(Update))
            {
                Active.Clear();
                Engine.FrameHooks.Add(Update);
            }
            Active.Add(t);
            return t;
        }

        public static Sequence Sequence() { return Play(new Sequence()); }

        private static void Update()
        {
            foreach (Tween t in Active.ToArray())
            {
                if (!t.killed)
                {
                    try { t.Goto(t.elapsed + Time.deltaTime); }
                    catch (Exception e) { t.killed = true; Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
                }
                if (t.killed || t.elapsed >= t.duration) Active.Remove(t);
            }
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// This stub takes no complete argument; DOTween's Kill(true) first moves the tween to its
        /// end.
        /// </summary>
        public static void Kill(this Tween t) { t.killed = true; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(object target, float duration, Func<Action<float>> begin) { return DOTween.Play(new Tweener(target, duration, begin)); }

        private static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            return To(target, duration, () => { Vector3 a = get(), b = end(a); return t => set(Vector3.LerpUnclamped(a, b, t)); });
        }

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration) { return Vector(tr, duration, () => tr.localScale, v => tr.localScale = v, a => endValue); }
        public static Tweener DOScale(this Transform tr, float endValue, float duration) { return tr.DOScale(Vector3.one * endValue, duration); }
        public static Tweener DOScaleX(this Transform tr, float endValue, float duration) { return Vector(tr, duration, () => tr.localScale, v => tr.localScale = v, a => new Vector3(endValue, a.y, a.z)); }
        /// <summary>
        /// snapping is ignored here and in the two methods below; given true, DOTween rounds the
        /// tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false) { return Vector(tr, duration, () => tr.position, v => tr.position = v, a => endValue); }
        public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false) { return Vector(tr, duration, () => tr.localPosition, v => tr.localPosition = v, a => endValue); }
        public static Tweener DOLocalMoveY(this Transform tr, float endValue, float duration, bool snapping = false) { return Vector(tr, duration, () => tr.localPosition, v => tr.localPosition = v, a => new Vector3(a.x, endValue, a.z)); }

        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration)
        {
            return To(tr, duration, () => { Quaternion a = tr.rotation, b = Quaternion.Euler(endValue); return t => tr.rotation = Quaternion.Lerp(a, b, t); });
        }

        public static Tweener DOLocalRotate(this Transform tr, Vector3 endValue, float duration) { return tr.DOLocalRotateQuaternion(Quaternion.Euler(endValue), duration); }

        public static Tweener DOLocalRotateQuaternion(this Transform tr, Quaternion endValue, float duration)
        {
            return To(tr, duration, () => { Quaternion a = tr.localRotation; return t => tr.localRotation = Quaternion.Lerp(a, endValue, t); });
        }

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            return To(image, duration, () => { float a = image.fillAmount; return t => image.fillAmount = a + (endValue - a) * t; });
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return To(g, duration, () => { Color a = g.color; return t => g.color = Color.Lerp(a, endValue, t); });
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return To(g, duration, () => { float a = g.color.a; return t => { Color c = g.color; c.a = a + (endValue - a) * t; g.color = c; }; });
        }
    }
}
