// Stand-in for the Kinematic Character Controller's KinematicCharacterSystem: each step, every motor takes the rotation and velocity its controller gives and moves by velocity × deltaTime.
using System.Collections.Generic;

namespace KinematicCharacterController
{
    public static class KinematicCharacterSystem
    {
        public static readonly List<KinematicCharacterMotor> CharacterMotors = new();
        public static readonly List<PhysicsMover> PhysicsMovers = new();

        public static void Simulate(float deltaTime, List<KinematicCharacterMotor> motors, List<PhysicsMover> movers)
        {
            foreach (var motor in motors)
            {
                var rotation = motor.TransientRotation;
                motor.CharacterController.UpdateRotation(ref rotation, deltaTime);
                var velocity = motor.BaseVelocity;
                motor.CharacterController.UpdateVelocity(ref velocity, deltaTime);
                motor.BaseVelocity = velocity;
                motor.SetPositionAndRotation(motor.TransientPosition + velocity * deltaTime, rotation);
            }
        }
    }
}
