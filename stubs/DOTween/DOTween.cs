// Stand-in for the DOTween tween engine (DG.Tweening): tweens advance on the engine stand-in's
// frame loop (EngineHost.OnFrame) by Time.deltaTime, with the easings, loops, delays and
// callbacks the game's scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these easings exist here, a subset of DOTween's Ease; each is computed by hand in
    /// Tween.Evaluate.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutCubic,
        InOutQuart,
        InOutSine,
        InExpo,
        OutExpo,
        OutBack,
        OutBounce
    }

    /// <summary>
    /// Incremental, which DOTween also offers, is not defined in this stub.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>The end rotation is reached through the Euler angles as given, beyond 360°.</summary>
    public enum RotateMode
    {
        FastBeyond360
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static Tween To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Play(null, duration, () => from = getter(),
                e => setter((int)Math.Round(from + (endValue - from) * e)));
        }

        /// <summary>Starts a tween: startup reads the start value once the delay is over, apply
        /// writes the value for an eased position.</summary>
        internal static Tween Play(object target, float duration, Action startup, Action<float> apply)
        {
            Tween tween = new Tween(target, duration, startup, apply);
            tweens.Add(tween);
            // Subscribing again after EngineHost.Reset forgot the handler; -= keeps it single.
            EngineHost.OnFrame -= Update;
            EngineHost.OnFrame += Update;
            return tween;
        }

        /// <summary>Kills (or completes) every live tween of the target; returns how many.</summary>
        internal static int ForTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.target == target)
                {
                    if (complete) tween.Finish();
                    else tween.Kill();
                    count++;
                }
            }
            return count;
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active) tween.Advance(dt);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    public class Tween
    {
        internal readonly object target;
        internal bool active = true;
        private readonly float duration;
        private readonly Action startup;
        private readonly Action<float> apply;
        private float delay;
        private float position;
        private bool started;
        private int loops = 1;
        private int loop;
        private LoopType loopType;
        private Ease ease = Ease.OutQuad;
        private float overshoot = 1.70158f;
        private Action onComplete;

        internal Tween(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>The overshoot changes only OutBack.</summary>
        public Tween SetEase(Ease ease, float overshoot)
        {
            this.overshoot = overshoot;
            return SetEase(ease);
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>loops -1 repeats until the tween is killed.</summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Waits until the tween is complete or killed.</summary>
        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitForTween(this);
        }

        /// <summary>
        /// Takes no complete argument, unlike DOTween's Kill(bool complete = false); a tween killed
        /// here never runs its OnComplete.
        /// </summary>
        public void Kill()
        {
            active = false;
        }

        internal void Advance(float dt)
        {
            UnityEngine.Object obj = target as UnityEngine.Object;
            if (target != null && obj == null)
            {
                Kill();
                return;
            }
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
            }
            Start();
            position += dt;
            if (duration <= 0)
            {
                Finish();
                return;
            }
            while (position >= duration && (loops < 0 || loop + 1 < loops))
            {
                position -= duration;
                loop++;
            }
            if (position >= duration) Finish();
            else Apply(position / duration);
        }

        /// <summary>Jumps to the end value of the last loop, then runs OnComplete once.</summary>
        internal void Finish()
        {
            // Unlike DOTween, whose Complete has no effect on tweens with infinite loops, this
            // also finishes a tween set to loops -1: Math.Max(-1, 1) - 1 makes loop 0, the end
            // value is applied, the tween goes inactive and OnComplete runs.
            Start();
            loop = Math.Max(loops, 1) - 1;
            Apply(1f);
            active = false;
            if (onComplete != null) onComplete();
        }

        private void Start()
        {
            if (started) return;
            started = true;
            startup();
        }

        private void Apply(float t)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            apply(Evaluate(t));
        }

        private float Evaluate(float t)
        {
            if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.OutCubic:
                    return 1f - (float)Math.Pow(1f - t, 3);
                case Ease.InOutQuart:
                    return t < 0.5f ? 8f * (float)Math.Pow(t, 4) : 1f - 8f * (float)Math.Pow(1f - t, 4);
                case Ease.InOutSine:
                    return (1f - (float)Math.Cos(Math.PI * t)) / 2f;
                case Ease.InExpo:
                    return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo:
                    return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack:
                    float u = t - 1f;
                    return u * u * ((overshoot + 1f) * u + overshoot) + 1f;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return t;
            }
        }
    }

    internal class WaitForTween : CustomYieldInstruction
    {
        private readonly Tween tween;

        public WaitForTween(Tween tween)
        {
            this.tween = tween;
        }

        public override bool keepWaiting
        {
            get { return tween.active; }
        }
    }
}
