/*
 * A plain value pairing a movement vector with a look rotation.
 */
using UnityEngine;

namespace Code.Game.Gameplay.Player
{
    public struct AICharacterInputs
    {
        public Vector3 MoveVector;
        public Quaternion Look;
    }
}
