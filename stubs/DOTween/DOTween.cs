// Stand-in for DOTween (DG.Tweening), written from the game's calls: the tween list that the
// engine steps once per frame, the Tween and Tweener types with their chainable settings, and
// the enums and callback types the game names.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>OutQuad is the default ease.</summary>
    public enum Ease { Linear, OutQuad, OutExpo, InBack, OutBack }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D }

    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>The game calls it once at launch with three nulls; there is nothing to set up.</summary>
        public static void Init(object a, object b, object c)
        {
        }

        /// <summary>Advances every tween by one frame. The engine calls it once per frame.</summary>
        public static void Step(float deltaTime)
        {
            // A copy, so callbacks may add or kill tweens, and an exception thrown by one
            // callback leaves the list whole.
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed)
                    continue;
                if (tween.target == null)
                {
                    tween.killed = true;
                    tweens.Remove(tween);
                    continue;
                }
                tween.Update(deltaTime);
            }
        }

        /// <summary>Drops all tweens (used when tests reset the world).</summary>
        public static void Clear()
        {
            foreach (Tween tween in tweens)
                tween.killed = true;
            tweens.Clear();
        }

        internal static void Kill(UnityEngine.Object target)
        {
            foreach (Tween tween in tweens)
            {
                if (tween.target == target)
                    tween.killed = true;
            }
            tweens.RemoveAll(tween => tween.killed);
        }
    }

    /// <summary>
    /// One tween: the delay, then OnStart, then the value from where it was at the start to the
    /// end value with the ease over the duration, then OnComplete (never for endless loops).
    /// </summary>
    public class Tween
    {
        internal readonly UnityEngine.Object target;
        internal bool killed;
        internal TweenCallback<int> onWaypointChange;
        readonly float duration;
        readonly Func<Action<float>> setup;
        readonly bool relative;
        Action<float> setter;
        float delay;
        float elapsed;
        Ease ease = Ease.OutQuad;
        int loops = 1;
        bool started;
        TweenCallback onStart;
        TweenCallback onComplete;

        /// <param name="setup">Reads the start value and returns the setter for the eased time
        /// (0 = start value, 1 = end value).</param>
        /// <param name="relative">True when each loop goes on from where the last one ended.</param>
        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> setup, bool relative)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            this.relative = relative;
            DOTween.tweens.Add(this);
        }

        /// <summary>There is no time scale here, so every tween already runs on unscaled time.</summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>-1 loops forever. Each loop restarts from the start value.</summary>
        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tween OnStart(TweenCallback action)
        {
            onStart = action;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Called with the index of each path waypoint as the path reaches it.</summary>
        public Tween OnWaypointChange(TweenCallback<int> action)
        {
            onWaypointChange = action;
            return this;
        }

        internal void Update(float deltaTime)
        {
            if (delay > 0)
            {
                delay -= deltaTime;
                if (delay > 0)
                    return;
                deltaTime = -delay;
                delay = 0;
            }
            if (!started)
            {
                started = true;
                setter = setup();
                onStart?.Invoke();
                if (killed)
                    return;
            }
            elapsed += deltaTime;
            while (loops != 1 && duration > 0 && elapsed >= duration)
            {
                elapsed -= duration;
                if (loops > 1)
                    loops--;
                setter(1);
                if (relative)
                    setter = setup();
            }
            float p = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            setter(Evaluate(ease, p));
            if (p >= 1 && !killed)
            {
                killed = true;
                DOTween.tweens.Remove(this);
                onComplete?.Invoke();
            }
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutExpo:
                    return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InBack:
                    return t * t * ((s + 1) * t - s);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default:
                    return t * (2 - t);
            }
        }
    }

    /// <summary>What the shortcuts return.</summary>
    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup, bool relative = false)
            : base(target, duration, setup, relative)
        {
        }
    }
}
