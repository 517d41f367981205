// Stand-in for UnityEngine.InputSystem.InputAction: an action the player performs; the host's Perform stands in for a key or button.
using System;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public InputAction(string name) => this.name = name;

        public string name { get; }
        public bool enabled { get; private set; }

        public event Action<CallbackContext> performed;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            InputSystem.EnabledActions.Add(this);
        }

        public void Perform()
        {
            if (enabled)
                performed?.Invoke(new CallbackContext());
        }

        /// <summary>
        /// Unlike Unity's, this context holds no value.
        /// </summary>
        public struct CallbackContext
        {
        }
    }
}
