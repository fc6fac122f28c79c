// Stand-in for Cysharp's UniTask: a struct that async methods return and callers await, handed on to Task.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly Task m_Task;

        internal UniTask(Task task)
        {
            m_Task = task;
        }

        /// <summary>
        /// Awaiting hands back the wrapped Task's awaiter, so in this stub a UniTask can be awaited
        /// more than once, unlike Cysharp's UniTask, which may be awaited only once.
        /// </summary>
        public TaskAwaiter GetAwaiter() => (m_Task ?? Task.CompletedTask).GetAwaiter();
    }

    public struct UniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder m_Builder;

        public static UniTaskMethodBuilder Create() => new UniTaskMethodBuilder { m_Builder = AsyncTaskMethodBuilder.Create() };

        public UniTask Task => new UniTask(m_Builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => m_Builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => m_Builder.SetStateMachine(stateMachine);

        public void SetResult() => m_Builder.SetResult();

        public void SetException(Exception exception) => m_Builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => m_Builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => m_Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
