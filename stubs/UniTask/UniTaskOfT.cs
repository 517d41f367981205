// Stand-in for UniTask<T> (Cysharp.Threading.Tasks): an awaitable result that resumes on the player loop's frames, on the caller's thread.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        private readonly UniTaskSource<T> _source;

        internal UniTask(UniTaskSource<T> source) => _source = source;

        public Awaiter GetAwaiter() => new(_source);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTaskSource<T> _source;

            internal Awaiter(UniTaskSource<T> source) => _source = source;

            /// <summary>
            /// A default UniTask&lt;T&gt; has no promise, so this throws, while UniTask treats a
            /// default one as completed with default(T).
            /// </summary>
            public bool IsCompleted => _source.IsCompleted;

            public T GetResult() => _source.GetResult();

            public void OnCompleted(Action continuation) => _source.OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
    }
}
