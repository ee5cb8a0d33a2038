// Stand-in for Xamarin.Forms: animations (Easing, Animation trees, AnimationExtensions, ViewExtensions); every animation ends at once at its final values
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    [System.ComponentModel.TypeConverter(typeof(EasingTypeConverter))]
    public class Easing
    {
        readonly Func<double, double> _easingFunc;
        public Easing(Func<double, double> easingFunc) { _easingFunc = easingFunc ?? throw new ArgumentNullException(nameof(easingFunc)); }
        public double Ease(double v) => _easingFunc(v);
        public static implicit operator Easing(Func<double, double> func) => new Easing(func);

        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI * 0.5));
        public static readonly Easing SinIn = new Easing(x => 1.0 - Math.Cos(x * Math.PI * 0.5));
        public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2.0 + 0.5);
        public static readonly Easing CubicIn = new Easing(x => x * x * x);
        public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1.0, 3.0) + 1.0);
        public static readonly Easing CubicInOut = new Easing(x => x < 0.5 ? Math.Pow(x * 2.0, 3.0) / 2.0 : (Math.Pow((x - 1) * 2.0, 3.0) + 2.0) / 2.0);
        public static readonly Easing BounceOut;
        public static readonly Easing BounceIn;
        public static readonly Easing SpringIn = new Easing(x => x * x * ((1.70158 + 1) * x - 1.70158));
        public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * ((1.70158 + 1) * (x - 1) + 1.70158) + 1);

        static Easing()
        {
            BounceOut = new Easing(p =>
            {
                if (p < 1 / 2.75f) return 7.5625f * p * p;
                if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + .75f; }
                if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + .9375f; }
                p -= 2.625f / 2.75f;
                return 7.5625f * p * p + .984375f;
            });
            BounceIn = new Easing(p => 1.0f - BounceOut.Ease(1 - p));
        }
    }

    /// <summary>An animation tree. Committing it runs every callback once with its end value, then the finished actions, synchronously.</summary>
    public class Animation : IEnumerable
    {
        readonly List<(double beginAt, double finishAt, Animation child)> _children = new List<(double, double, Animation)>();
        readonly Action<double> _step;
        readonly double _start, _end;
        readonly Easing _easing;
        readonly Action _finished;

        public Animation() { _start = 0; _end = 1; _easing = Easing.Linear; }
        public Animation(Action<double> callback, double start = 0.0f, double end = 1.0f, Easing easing = null, Action finished = null)
        {
            _step = callback; _start = start; _end = end; _easing = easing ?? Easing.Linear; _finished = finished;
        }

        public IEnumerator GetEnumerator() => _children.GetEnumerator();

        public void Add(double beginAt, double finishAt, Animation animation) => Insert(beginAt, finishAt, animation);

        public Animation Insert(double beginAt, double finishAt, Animation animation)
        {
            if (beginAt < 0 || beginAt > 1) throw new ArgumentOutOfRangeException(nameof(beginAt));
            if (finishAt < 0 || finishAt > 1) throw new ArgumentOutOfRangeException(nameof(finishAt));
            if (finishAt <= beginAt) throw new ArgumentException("finishAt must be greater than beginAt");
            _children.Add((beginAt, finishAt, animation ?? throw new ArgumentNullException(nameof(animation))));
            return this;
        }

        public Animation WithConcurrent(Animation animation, double beginAt = 0.0f, double finishAt = 1.0f)
        {
            _children.Add((beginAt, finishAt, animation));
            return this;
        }

        public Animation WithConcurrent(Action<double> callback, double start = 0.0f, double end = 1.0f, Easing easing = null, double beginAt = 0.0f, double finishAt = 1.0f)
            => WithConcurrent(new Animation(callback, start, end, easing), beginAt, finishAt);

        /// <summary>
        /// The returned callback ignores the progress it is given and runs the whole tree to its
        /// end values on each call. In Xamarin.Forms it applies each eased step at that progress.
        /// </summary>
        public Action<double> GetCallback() => x => RunToEnd();

        /// <summary>Every callback gets its end value (parents before children), then each finished action runs (children first).</summary>
        internal double RunToEnd()
        {
            _step?.Invoke(_end);
            foreach (var c in _children.ToArray()) c.child.RunStepsToEnd();
            foreach (var c in _children.ToArray()) c.child.RunFinished();
            _finished?.Invoke();
            return _end;
        }

        void RunStepsToEnd()
        {
            _step?.Invoke(_end);
            foreach (var c in _children.ToArray()) c.child.RunStepsToEnd();
        }

        void RunFinished()
        {
            foreach (var c in _children.ToArray()) c.child.RunFinished();
            _finished?.Invoke();
        }

        public void Commit(IAnimatable owner, string name, uint rate = 16, uint length = 250, Easing easing = null,
            Action<double, bool> finished = null, Func<bool> repeat = null)
            => owner.Animate(name, this, rate, length, easing, finished, repeat);
    }

    public static class AnimationExtensions
    {
        /// <summary>
        /// Always false in this stub, because nothing is left running. Xamarin.Forms returns true
        /// when it aborted a running animation with that handle.
        /// </summary>
        public static bool AbortAnimation(this IAnimatable self, string handle) => false;
        public static bool AnimationIsRunning(this IAnimatable self, string handle) => false;

        /// <summary>
        /// Runs the tree to its end at once, then calls finished with the end value and false.
        /// Rate, length, easing and repeat are ignored here, unlike Xamarin.Forms, which steps the
        /// animation over time.
        /// </summary>
        public static void Animate(this IAnimatable self, string name, Animation animation, uint rate = 16, uint length = 250, Easing easing = null,
            Action<double, bool> finished = null, Func<bool> repeat = null)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            double end = animation.RunToEnd();
            finished?.Invoke(end, false);
        }

        public static void Animate(this IAnimatable self, string name, Action<double> callback, double start, double end, uint rate = 16, uint length = 250,
            Easing easing = null, Action<double, bool> finished = null, Func<bool> repeat = null)
            => self.Animate(name, new Animation(callback, start, end, easing), rate, length, null, finished, repeat);

        public static void Animate(this IAnimatable self, string name, Action<double> callback, uint rate = 16, uint length = 250, Easing easing = null,
            Action<double, bool> finished = null, Func<bool> repeat = null)
            => self.Animate(name, new Animation(callback, 0, 1, easing), rate, length, null, finished, repeat);

        /// <summary>
        /// Only transform(1.0) is computed, and it is passed once to callback and to finished.
        /// Xamarin.Forms calls callback on every frame with eased values.
        /// </summary>
        public static void Animate<T>(this IAnimatable self, string name, Func<double, T> transform, Action<T> callback, uint rate = 16, uint length = 250,
            Easing easing = null, Action<T, bool> finished = null, Func<bool> repeat = null)
        {
            T last = transform(1.0);
            callback?.Invoke(last);
            finished?.Invoke(last, false);
        }
    }

    /// <summary>The view animations: each sets the final value and returns a completed Task&lt;bool&gt; (false = not cancelled).</summary>
    public static class ViewExtensions
    {
        static readonly Task<bool> Done = Task.FromResult(false);

        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            view.TranslationX = x; view.TranslationY = y;
            return Done;
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            view.Scale = scale;
            return Done;
        }

        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            view.Opacity = opacity;
            return Done;
        }

        public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            view.Rotation = rotation;
            return Done;
        }

        public static Task<bool> LayoutTo(this VisualElement view, Rectangle bounds, uint length = 250, Easing easing = null)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            view.Layout(bounds);
            return Done;
        }

        /// <summary>
        /// Empty here. Xamarin.Forms aborts the view's running animations; in this stub none are
        /// left running.
        /// </summary>
        public static void CancelAnimations(this VisualElement view) { }
    }
}
