// Stand-in for UnityEngine.Events.UnityEvent: the listeners of a UI event.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action _listeners;

        public void AddListener(Action call) => _listeners += call;

        public void Invoke() => _listeners?.Invoke();
    }
}
