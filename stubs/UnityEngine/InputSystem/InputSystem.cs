// Stand-in for UnityEngine.InputSystem.InputSystem: the actions enabled so far.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        internal static readonly List<InputAction> EnabledActions = new();

        public static List<InputAction> ListEnabledActions() => new(EnabledActions);
    }
}
