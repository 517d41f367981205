// Stand-in for the Kinematic Character Controller's KinematicCharacterMotor: moves its transform as its controller asks, and joins KinematicCharacterSystem.CharacterMotors while enabled.
using UnityEngine;

namespace KinematicCharacterController
{
    public class KinematicCharacterMotor : MonoBehaviour
    {
        public ICharacterController CharacterController;
        public Vector3 BaseVelocity;

        public Vector3 TransientPosition => transform.position;
        public Quaternion TransientRotation => transform.rotation;
        public Vector3 CharacterUp => transform.rotation * Vector3.up;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation, bool bypassInterpolation = true)
        {
            transform.position = position;
            transform.rotation = rotation;
        }

        private void OnEnable() => KinematicCharacterSystem.CharacterMotors.Add(this);

        private void OnDisable() => KinematicCharacterSystem.CharacterMotors.Remove(this);
    }
}
