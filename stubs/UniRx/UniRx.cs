// Stand-in for UniRx: the few operators and the state machine trigger that the views call, handed on to System.Reactive.
using System;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        /// <summary>
        /// Disposes the item when the component is destroyed.
        /// </summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            component.DestroyToken.Register(disposable.Dispose);
            return disposable;
        }
    }

    public static class ObservableExtensions
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => System.Reactive.Linq.Observable.Where(source, predicate);

        /// <summary>
        /// An observable of the first item only.
        /// </summary>
        public static IObservable<T> First<T>(this IObservable<T> source) => System.Reactive.Linq.Observable.Take(source, 1);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => System.ObservableExtensions.Subscribe(source, onNext);
    }
}

namespace UniRx.Triggers
{
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        private readonly Subject<OnStateInfo> m_OnStateEnter = new Subject<OnStateInfo>();

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => m_OnStateEnter.OnNext(new OnStateInfo(stateInfo));

        public IObservable<OnStateInfo> OnStateEnterAsObservable() => m_OnStateEnter;

        public class OnStateInfo
        {
            public OnStateInfo(AnimatorStateInfo stateInfo)
            {
                StateInfo = stateInfo;
            }

            public AnimatorStateInfo StateInfo { get; }
        }
    }
}
