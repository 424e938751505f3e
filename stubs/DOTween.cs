// Stand-in for the DOTween plug-in (DG.Tweening): linear tweens of Vector3 values, loops and sequences, advanced every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative;
        internal bool started;
        internal bool killed;
        float elapsed;

        internal abstract void Begin();

        /// <summary>Puts the target where it stands at that time of one loop.</summary>
        internal abstract void Goto(float time);

        public Tween SetRelative()
        {
            relative = true;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public void Kill()
        {
            killed = true;
        }

        /// <summary>Advances the tween; false once it has completed.</summary>
        internal bool Advance(float deltaTime)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += deltaTime;
            int loop = duration > 0 ? (int)(elapsed / duration) : 0;
            bool complete = loops >= 0 && loop >= loops;
            if (complete)
            {
                loop = loops - 1;
            }
            float time = complete ? duration : elapsed - loop * duration;
            Goto(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - time : time);
            return !complete;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 value;
        readonly Vector3 axes;
        Vector3 from;
        Vector3 to;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 value, Vector3 axes, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.value = value;
            this.axes = axes;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal override void Begin()
        {
            from = getter();
            to = relative ? from + Vector3.Scale(axes, value) : from + Vector3.Scale(axes, value - from);
        }

        internal override void Goto(float time)
        {
            Vector3 current = getter();
            // This stub moves values linearly with no easing, while DOTween eases with OutQuad
            // unless told otherwise.
            Vector3 v = Vector3.Lerp(from, to, duration > 0 ? time / duration : 1);
            setter(current + Vector3.Scale(axes, v - current));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> steps = new List<KeyValuePair<float, Tween>>();
        float lastStart;

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastStart, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.tweens.Remove(t);
            steps.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        public float Duration()
        {
            return duration;
        }

        internal override void Begin()
        {
        }

        internal override void Goto(float time)
        {
            foreach (KeyValuePair<float, Tween> step in steps)
            {
                if (!step.Value.started && time >= step.Key)
                {
                    step.Value.started = true;
                    step.Value.Begin();
                }
                if (step.Value.started)
                {
                    step.Value.Goto(Mathf.Clamp(time - step.Key, 0, step.Value.duration));
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        /// <summary>
        /// This stub ignores all three settings and returns nothing, while DOTween applies them and
        /// returns an object for further setup.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        internal static void Add(Tween t)
        {
            if (!runner)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            tweens.Add(t);
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(getter, setter, endValue, new Vector3(1, 1, 1), duration);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        internal class TweenRunner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween t in tweens.ToArray())
                {
                    if (t.killed || !t.Advance(Time.deltaTime))
                    {
                        tweens.Remove(t);
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(() => t.position, v => t.position = v, endValue, new Vector3(1, 1, 1), duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return new Tweener(() => t.position, v => t.position = v, new Vector3(endValue, 0, 0), new Vector3(1, 0, 0), duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return new Tweener(() => t.position, v => t.position = v, new Vector3(0, endValue, 0), new Vector3(0, 1, 0), duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return new Tweener(() => t.localScale, v => t.localScale = v, new Vector3(endValue, endValue, endValue), new Vector3(1, 1, 1), duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return new Tweener(() => t.localScale, v => t.localScale = v, new Vector3(0, endValue, 0), new Vector3(0, 1, 0), duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            // This stub lerps each Euler angle straight, so turning from 350 to 10 goes back
            // through 340 degrees. DOTween's default rotate mode takes the shortest way round.
            return new Tweener(() => t.eulerAngles, v => t.eulerAngles = v, endValue, new Vector3(1, 1, 1), duration);
        }
    }
}
