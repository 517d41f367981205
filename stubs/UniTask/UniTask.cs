// Stand-in for UniTask (Cysharp.Threading.Tasks): an awaitable that resumes on the player loop's frames, on the caller's thread.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// The promise keeps its outcome, so a UniTask can be awaited repeatedly here, whereas UniTask
    /// supports only one await.
    /// </summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly UniTaskSource<bool> _source;

        internal UniTask(UniTaskSource<bool> source) => _source = source;

        public static UniTask CompletedTask => default;

        public static UniTask Yield() => Yield(PlayerLoopTiming.Update, CancellationToken.None);

        /// <summary>
        /// The timing is ignored, so this always resumes after the next RunFrame's Update calls,
        /// and an already cancelled token fails only then, where UniTask fails at once.
        /// </summary>
        public static UniTask Yield(PlayerLoopTiming timing, CancellationToken cancellationToken)
        {
            var source = new UniTaskSource<bool>();
            PlayerLoop.OnNextFrame(() =>
            {
                if (cancellationToken.IsCancellationRequested)
                    source.TrySetException(new OperationCanceledException(cancellationToken));
                else
                    source.TrySetResult(true);
            });
            return new UniTask(source);
        }

        public static async UniTask WaitUntilCanceled(CancellationToken cancellationToken,
            PlayerLoopTiming timing = PlayerLoopTiming.Update)
        {
            while (!cancellationToken.IsCancellationRequested)
                await Yield();
        }

        public async UniTask<bool> SuppressCancellationThrow()
        {
            try
            {
                await this;
                return false;
            }
            catch (OperationCanceledException)
            {
                return true;
            }
        }

        public void Forget()
        {
            var awaiter = GetAwaiter();
            awaiter.OnCompleted(() =>
            {
                try
                {
                    awaiter.GetResult();
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            });
        }

        public UniTask AttachExternalCancellation(CancellationToken cancellationToken)
        {
            var source = new UniTaskSource<bool>();
            var registration = cancellationToken.Register(() =>
                source.TrySetException(new OperationCanceledException(cancellationToken)));
            var awaiter = GetAwaiter();
            awaiter.OnCompleted(() =>
            {
                registration.Dispose();
                try
                {
                    awaiter.GetResult();
                    source.TrySetResult(true);
                }
                catch (Exception exception)
                {
                    source.TrySetException(exception);
                }
            });
            return new UniTask(source);
        }

        public Awaiter GetAwaiter() => new(_source);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTaskSource<bool> _source;

            internal Awaiter(UniTaskSource<bool> source) => _source = source;

            public bool IsCompleted => _source?.IsCompleted ?? true;

            public void GetResult() => _source?.GetResult();

            public void OnCompleted(Action continuation)
            {
                if (_source == null)
                    continuation();
                else
                    _source.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
    }
}
