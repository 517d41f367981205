// Stand-in for the Kinematic Character Controller's ICharacterController: what a motor asks of its character each step.
using UnityEngine;

namespace KinematicCharacterController
{
    /// <summary>
    /// Declares only two of the real interface's members.
    /// </summary>
    public interface ICharacterController
    {
        void UpdateRotation(ref Quaternion currentRotation, float deltaTime);
        void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime);
    }
}
