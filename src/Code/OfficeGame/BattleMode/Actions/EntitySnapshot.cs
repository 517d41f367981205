/*
 * Captures an entity's motor pose and animator state in a struct and puts them back later. Restore
 * applies the animator first, then moves the motor with interpolation bypassed (the final true),
 * so the entity jumps straight to the saved pose.
 */
using Code.Infrastructure.Utils;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions
{
    public struct EntitySnapshot
    {
        public Vector3 Position;
        public Quaternion Rotation;

        private AnimatorSnapshot AnimatorSnapshot;

        public static EntitySnapshot GetSnapshot(EntityProperties entityProperties)
        {
            return new EntitySnapshot
            {
                Position = entityProperties.KinematicCharacterMotor.TransientPosition,
                Rotation = entityProperties.KinematicCharacterMotor.TransientRotation,
                AnimatorSnapshot = entityProperties.animator.GetSnapshot()
            };
        }

        public static void RestoreSnapshot(EntityProperties entityProperties, EntitySnapshot snapshot)
        {
            entityProperties.animator.RestoreSnapshot(snapshot.AnimatorSnapshot);
            entityProperties.KinematicCharacterMotor
                .SetPositionAndRotation(snapshot.Position,
                    snapshot.Rotation, true);
        }
    }
}
