// Stand-in for UniTask's promise: the outcome of a UniTask and what waits for it, run on the thread that completes it.
using System;
using System.Runtime.ExceptionServices;

namespace Cysharp.Threading.Tasks
{
    internal sealed class UniTaskSource<T>
    {
        private Action _continuations;
        private T _result;
        private ExceptionDispatchInfo _exception;

        public bool IsCompleted { get; private set; }

        public void TrySetResult(T result)
        {
            if (IsCompleted) return;
            _result = result;
            Complete();
        }

        public void TrySetException(Exception exception)
        {
            if (IsCompleted) return;
            _exception = ExceptionDispatchInfo.Capture(exception);
            Complete();
        }

        public T GetResult()
        {
            _exception?.Throw();
            return _result;
        }

        /// <summary>
        /// Any number of continuations may wait here, where UniTask's promise core accepts one and
        /// rejects a second await.
        /// </summary>
        public void OnCompleted(Action continuation)
        {
            if (IsCompleted)
                continuation();
            else
                _continuations += continuation;
        }

        private void Complete()
        {
            IsCompleted = true;
            var continuations = _continuations;
            _continuations = null;
            continuations?.Invoke();
        }
    }
}
