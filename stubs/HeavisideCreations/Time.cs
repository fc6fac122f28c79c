// Stand-in for HeavisideCreations.Time: pausables that stop animators and timers, and a timer that stands still while paused.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace HeavisideCreations.Time
{
    public interface IReadOnlyPausable
    {
        bool IsPaused { get; }

        /// <summary>
        /// The pause state now, then each change of it.
        /// </summary>
        IObservable<bool> OnPausedChanged { get; }
    }

    public interface IPausable : IReadOnlyPausable
    {
        void Pause();

        void Resume();
    }

    public class PausableBehaviour : MonoBehaviourEx, IPausable
    {
        private readonly BehaviorSubject<bool> m_IsPaused = new BehaviorSubject<bool>(false);

        public bool IsPaused => m_IsPaused.Value;

        public IObservable<bool> OnPausedChanged => m_IsPaused;

        public void Pause() => m_IsPaused.OnNext(true);

        public void Resume() => m_IsPaused.OnNext(false);
    }

    /// <summary>
    /// Animators that stand still while paused and get their speed back on resume.
    /// </summary>
    public sealed class CompositePausables : IPausable
    {
        private readonly Dictionary<Animator, float> m_Speeds = new Dictionary<Animator, float>();
        private readonly BehaviorSubject<bool> m_IsPaused = new BehaviorSubject<bool>(false);

        public bool IsPaused => m_IsPaused.Value;

        public IObservable<bool> OnPausedChanged => m_IsPaused;

        public IDisposable Add(Animator animator)
        {
            m_Speeds[animator] = animator.speed;
            if (IsPaused)
            {
                animator.speed = 0f;
            }
            return Disposable.Create(() =>
            {
                if (IsPaused)
                {
                    animator.speed = m_Speeds[animator];
                }
                m_Speeds.Remove(animator);
            });
        }

        public void Pause()
        {
            if (IsPaused) return;

            foreach (var animator in m_Speeds.Keys.ToList())
            {
                m_Speeds[animator] = animator.speed;
                animator.speed = 0f;
            }
            m_IsPaused.OnNext(true);
        }

        public void Resume()
        {
            if (!IsPaused) return;

            foreach (var pair in m_Speeds)
            {
                pair.Key.speed = pair.Value;
            }
            m_IsPaused.OnNext(false);
        }
    }

    public static class PausableExtensions
    {
        /// <summary>
        /// The target follows the source's pause until the result is disposed.
        /// </summary>
        public static IDisposable Subscribe(this IReadOnlyPausable source, IPausable target)
        {
            return System.ObservableExtensions.Subscribe(source.OnPausedChanged, isPaused =>
            {
                if (isPaused)
                {
                    target.Pause();
                }
                else
                {
                    target.Resume();
                }
            });
        }
    }

    public static class TimerFactory
    {
        private const int c_TickMilliseconds = 5;

        /// <summary>
        /// Waits the given seconds; time does not run while the pausable is paused. Ends early, without throwing, when cancelled.
        /// </summary>
        public static UniTask WaitWithUnityTime(float seconds, IReadOnlyPausable pausable, CancellationToken cancellationToken)
        {
            return Run(seconds, () => pausable.IsPaused ? 0f : 1f, cancellationToken);
        }

        /// <summary>
        /// Lets the given seconds of time pass at the given rate (0 stands still), telling the progress from 0 to 1.
        /// </summary>
        internal static async UniTask Run(float seconds, Func<float> rate, CancellationToken cancellationToken, Action<float> progress = null)
        {
            var watch = Stopwatch.StartNew();
            var last = TimeSpan.Zero;
            float elapsed = 0f;
            while (elapsed < seconds && !cancellationToken.IsCancellationRequested)
            {
                progress?.Invoke(elapsed / seconds);
                await Task.Delay(c_TickMilliseconds);
                var now = watch.Elapsed;
                elapsed += (float)(now - last).TotalSeconds * rate();
                last = now;
            }
            if (!cancellationToken.IsCancellationRequested)
            {
                progress?.Invoke(1f);
            }
        }
    }
}
