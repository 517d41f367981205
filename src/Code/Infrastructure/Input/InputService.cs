/*
 * Creates one enabled input action map per InputActionMap value, each holding one action per
 * PlayerAction value, all named by ToString. Bind and Unbind look an action up by those same names
 * and add or remove a callback on its performed event. For example, (Player, ConfirmPosition)
 * reaches the action "ConfirmPosition" in the map "Player".
 */
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem;

namespace Code.Infrastructure.Input
{
    public class InputService : IInputService
    {
        private readonly Dictionary<InputActionMap, UnityEngine.InputSystem.InputActionMap> _maps = new();

        public InputService()
        {
            foreach (InputActionMap map in Enum.GetValues(typeof(InputActionMap)))
            {
                var actionMap = new UnityEngine.InputSystem.InputActionMap(map.ToString());
                foreach (PlayerAction action in Enum.GetValues(typeof(PlayerAction)))
                    actionMap.AddAction(action.ToString());
                actionMap.Enable();
                _maps[map] = actionMap;
            }
        }

        public void BindActionPerformed(InputActionMap map, PlayerAction action,
            Action<InputAction.CallbackContext> callback) =>
            FindAction(map, action).performed += callback;

        public void UnbindActionPerformed(InputActionMap map, PlayerAction action,
            Action<InputAction.CallbackContext> callback) =>
            FindAction(map, action).performed -= callback;

        private InputAction FindAction(InputActionMap map, PlayerAction action) =>
            _maps[map].FindAction(action.ToString());
    }
}
