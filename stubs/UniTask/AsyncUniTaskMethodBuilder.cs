// Stand-in for UniTask's method builder: lets `async UniTask` methods run their steps as what they await completes.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// A class, unlike UniTask's struct builder, and each call gets a new promise, where UniTask
    /// draws its runner from a pool.
    /// </summary>
    public sealed class AsyncUniTaskMethodBuilder
    {
        private readonly UniTaskSource<bool> _source = new();
        private IAsyncStateMachine _stateMachine;

        public static AsyncUniTaskMethodBuilder Create() => new();

        public UniTask Task => new(_source);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine =>
            stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => _source.TrySetResult(true);

        public void SetException(Exception exception) => _source.TrySetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            _stateMachine ??= stateMachine;
            awaiter.OnCompleted(_stateMachine.MoveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            AwaitOnCompleted(ref awaiter, ref stateMachine);
    }
}
