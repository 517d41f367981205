/*
 * Drives a KinematicCharacterMotor from stored inputs. SetInputs saves a move vector and a look
 * rotation, and the motor's callbacks return them as its new rotation and as velocity times
 * MaxStableMoveSpeed. Awake needs Motor to be set already.
 */
using KinematicCharacterController;
using UnityEngine;

namespace Code.Game.Gameplay.Player
{
    public class MovementController : MonoBehaviour, ICharacterController
    {
        public KinematicCharacterMotor Motor;
        public float MaxStableMoveSpeed;

        private Vector3 _moveInputVector;
        private Quaternion _lookInputRotation;

        private void Awake()
        {
            Motor.CharacterController = this;
            // Keeps the current facing until SetInputs runs, instead of an all-zero quaternion.
            _lookInputRotation = Motor.TransientRotation;
        }

        public void SetInputs(ref AICharacterInputs inputs)
        {
            _moveInputVector = inputs.MoveVector;
            _lookInputRotation = inputs.Look;
        }

        public void UpdateRotation(ref Quaternion currentRotation, float deltaTime) =>
            currentRotation = _lookInputRotation;

        public void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime) =>
            currentVelocity = _moveInputVector * MaxStableMoveSpeed;
    }
}
