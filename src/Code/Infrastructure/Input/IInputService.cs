/*
 * A contract for attaching callbacks to, and detaching them from, the performed event of an action
 * chosen by map and PlayerAction.
 */
using System;
using UnityEngine.InputSystem;

namespace Code.Infrastructure.Input
{
    public interface IInputService
    {
        void BindActionPerformed(InputActionMap map, PlayerAction action, Action<InputAction.CallbackContext> callback);
        void UnbindActionPerformed(InputActionMap map, PlayerAction action, Action<InputAction.CallbackContext> callback);
    }
}
