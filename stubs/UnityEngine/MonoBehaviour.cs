// Stand-in for UnityEngine.MonoBehaviour: a script whose Awake, OnEnable, Start, Update, OnDisable and OnDestroy the engine calls as Unity does.
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private readonly CancellationTokenSource _destroyCancellation = new();
        private bool _awoken;
        internal bool Started;

        public CancellationToken destroyCancellationToken => _destroyCancellation.Token;

        internal void Activate()
        {
            if (!_awoken)
            {
                _awoken = true;
                Send("Awake");
            }
            if (enabled)
                Send("OnEnable");
        }

        internal void Deactivate()
        {
            if (enabled)
                Send("OnDisable");
        }

        internal override void OnEnabledChanged(bool value) => Send(value ? "OnEnable" : "OnDisable");

        internal void OnDestroyed()
        {
            if (_awoken)
                Send("OnDestroy");
            _destroyCancellation.Cancel();
        }

        /// <summary>
        /// An exception from the message escapes to the caller and stops the frame, whereas Unity
        /// logs it and goes on to the next script.
        /// </summary>
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    System.Type.EmptyTypes, null)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
