// Stand-in for UnityEngine.UI.Button: a button whose onClick the player's click invokes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new();
    }
}
