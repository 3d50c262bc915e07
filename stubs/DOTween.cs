// Stand-in for DOTween (DG.Tweening): real tweens stepped by the engine stand-in's loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear exists here, while DOTween defines many eases.
    /// </summary>
    public enum Ease { Linear }

    /// <summary>
    /// DOTween also has Fast, WorldAxisAdd and LocalAxisAdd; only FastBeyond360 exists here.
    /// </summary>
    public enum RotateMode { FastBeyond360 }

    /// <summary>
    /// DOTween also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        public UnityEngine.Object target;
        public float duration;
        public float elapsed;
        public Ease ease;
        public bool isActive = true;
        // -1 loops for ever; a Yoyo loop runs every other pass backwards.
        internal int loops = 1;
        internal LoopType loopType;
        int loopsDone;
        internal TweenCallback onComplete;
        // begin captures the start value; apply sets the value at progress p (exactly the end at 1).
        readonly Action begin;
        readonly Action<float> apply;
        bool started;

        internal Tween(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            running.Add(this);
            EngineLoop.Frame -= StepAll;
            EngineLoop.Frame += StepAll;
        }

        static void StepAll()
        {
            foreach (Tween t in running.ToArray())
            {
                // As in the engine's loop, an error in one tween's callback is reported and the rest go on.
                try
                {
                    t.Step(Time.deltaTime);
                }
                catch (Exception e)
                {
                    EngineLoop.Report(e);
                }
            }
        }

        void Step(float dt)
        {
            if (!isActive)
            {
                return;
            }
            if (target == null)
            {
                Kill();
                return;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += dt;
            float p = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
            apply(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1f - p : p);
            if (p >= 1f)
            {
                if (loops < 0 || ++loopsDone < loops)
                {
                    elapsed -= duration;
                    return;
                }
                Kill();
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        void Kill()
        {
            isActive = false;
            running.Remove(this);
        }

        internal static int KillTarget(UnityEngine.Object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in running.ToArray())
            {
                if (!ReferenceEquals(t.target, target))
                {
                    continue;
                }
                n++;
                if (complete)
                {
                    t.Step(t.duration - t.elapsed);
                }
                t.Kill();
            }
            return n;
        }

        internal static float Lerp(float a, float b, float p)
        {
            return p >= 1f ? b : a + (b - a) * p;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
            : base(target, duration, begin, apply)
        {
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The mode argument is ignored here, so every rotation runs the full Euler path, as
        /// DOTween does only for FastBeyond360.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // FastBeyond360: the euler angles go the full way, e.g. 0 to -360 is one whole turn.
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localEulerAngles, p =>
            {
                Vector3 e = Tween.Lerp(start, endValue, p);
                target.localRotation = Quaternion.Euler(e.x, e.y, e.z);
            });
        }

        /// <summary>
        /// DOTween returns a Sequence here. This stub returns a single Tweener whose lift is
        /// jumpPower times |sin(πp·numJumps)|, which is forced to 0 at the end.
        /// </summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localPosition, p =>
            {
                Vector3 v = Tween.Lerp(start, endValue, p);
                float hop = p >= 1f ? 0f : jumpPower * (float)Math.Abs(Math.Sin(Math.PI * p * numJumps));
                target.localPosition = new Vector3(v.x, v.y + hop, v.z);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.localPosition.x, p =>
            {
                Vector3 v = target.localPosition;
                target.localPosition = new Vector3(Tween.Lerp(start, endValue, p), v.y, v.z);
            });
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.anchoredPosition3D,
                p => target.anchoredPosition3D = Tween.Lerp(start, endValue, p));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localScale,
                p => target.localScale = Tween.Lerp(start, Vector3.one * endValue, p));
        }

        public static Tweener DOColor(this UnityEngine.UI.Graphic target, Color endValue, float duration)
        {
            Color start = Color.white;
            return new Tweener(target, duration, () => start = target.color, p => target.color = new Color(
                Tween.Lerp(start.r, endValue.r, p), Tween.Lerp(start.g, endValue.g, p), Tween.Lerp(start.b, endValue.b, p), Tween.Lerp(start.a, endValue.a, p)));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return Tween.KillTarget(target, complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        // Every ease is linear here.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
