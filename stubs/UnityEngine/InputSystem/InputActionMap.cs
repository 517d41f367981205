// Stand-in for UnityEngine.InputSystem.InputActionMap: a named set of actions.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputActionMap
    {
        private readonly List<InputAction> _actions = new();

        public InputActionMap(string name) => this.name = name;

        public string name { get; }

        public InputAction AddAction(string name)
        {
            var action = new InputAction(name);
            _actions.Add(action);
            return action;
        }

        /// <summary>
        /// Matches the name exactly; Unity ignores case and also accepts IDs.
        /// </summary>
        public InputAction FindAction(string actionNameOrId) => _actions.Find(a => a.name == actionNameOrId);

        public void Enable() => _actions.ForEach(a => a.Enable());
    }
}
