/*
 * Moves an entity along a NavMesh path one battle tick at a time. MountAndGetFrames plans a path
 * from the entity's position to the decided point and estimates how many ticks the walk takes.
 * Tick is then called once per tick with that same data object, which carries the corner index
 * between calls. Each Tick feeds AI inputs to the MovementController and advances the kinematic
 * character system by one tick. It returns true once the final corner is within StoppingDistance
 * on the horizontal plane.
 */
using Code.Game.Gameplay.Player;
using Code.OfficeGame.BattleMode.Timeline;
using KinematicCharacterController;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions
{
    public class BattleActionMove : BattleAction
    {
        /// <summary>
        /// Horizontal radius within which a corner counts as reached; the checks compare squared
        /// lengths, so 0.15 becomes 0.0225.
        /// </summary>
        private const float StoppingDistance = 0.15f;

        public override bool Tick(
            float tickDelta,
            EntityProperties entity,
            BattleActionDecisionResult battleActionDecisionResult,
            BattleActionData battleActionData)
        {
            MovementBattleActionData movementActionData =
                (MovementBattleActionData)battleActionData;

            MovementController movementController =
                entity.MovementController;

            // Corners stays null when MountAndGetFrames found no path, so an unplanned or fully
            // walked path ends on this tick without simulating.
            if (movementActionData.Corners == null ||
                movementActionData.CurrentCornerIndex >=
                movementActionData.Corners.Length)
            {
                StopMovementAndFinish(movementController);
                return true;
            }

            Vector3 entityPosition =
                entity.KinematicCharacterMotor.TransientPosition;

            // Skips corners already inside StoppingDistance, ignoring height. After this loop any
            // target corner is more than 0.15 away.
            while (movementActionData.CurrentCornerIndex <
                   movementActionData.Corners.Length)
            {
                Vector3 delta =
                    movementActionData.Corners[
                        movementActionData.CurrentCornerIndex
                    ] - entityPosition;

                delta.y = 0f;

                if (delta.sqrMagnitude > StoppingDistance * StoppingDistance)
                    break;

                movementActionData.CurrentCornerIndex++;
            }

            // Every remaining corner was in reach, so the inputs are zeroed and one simulation
            // step runs so the stop takes effect on this tick.
            if (movementActionData.CurrentCornerIndex >=
                movementActionData.Corners.Length)
            {
                StopMovementAndFinish(entity.MovementController);
                KinematicCharacterSystem.Simulate(
                    tickDelta,
                    KinematicCharacterSystem.CharacterMotors,
                    KinematicCharacterSystem.PhysicsMovers
                );

                return true;
            }

            Vector3 targetCornerPosition =
                movementActionData.Corners[
                    movementActionData.CurrentCornerIndex
                ];

            Vector3 toTargetCorner =
                targetCornerPosition - entityPosition;

            toTargetCorner.y = 0f;

            float distanceToTargetCorner =
                toTargetCorner.magnitude;

            Vector3 movementDirection =
                distanceToTargetCorner > 0.0001f
                    ? toTargetCorner / distanceToTargetCorner
                    : Vector3.zero;

            float maximumDistanceThisFrame =
                movementController.MaxStableMoveSpeed * tickDelta;

            // Only for the last corner, and only when it is closer than one tick's full travel,
            // the input is scaled down so the step lands on the corner. For example,
            // MaxStableMoveSpeed 10 and tickDelta 0.02 give 0.2 per tick, and a remaining 0.18
            // gives magnitude 0.9. The loop above leaves targets farther than 0.15, so this
            // applies only when one tick covers more than that.
            float movementMagnitude =
                movementActionData.CurrentCornerIndex ==
                movementActionData.Corners.Length - 1 &&
                distanceToTargetCorner <
                maximumDistanceThisFrame &&
                maximumDistanceThisFrame > 0f
                    ? distanceToTargetCorner /
                      maximumDistanceThisFrame
                    : 1f;

            AICharacterInputs characterInputs =
                new AICharacterInputs
                {
                    MoveVector =
                        movementDirection *
                        movementMagnitude,

                    Look =
                        movementDirection.sqrMagnitude >
                        0.0001f
                            ? Quaternion.LookRotation(
                                movementDirection,
                                movementController.Motor.CharacterUp
                            )
                            : movementController.Motor.TransientRotation
                };

            movementController.SetInputs(ref characterInputs);

            // Advances every registered character motor and physics mover, not just this entity,
            // so the position read below reflects the inputs just set.
            KinematicCharacterSystem.Simulate(
                tickDelta,
                KinematicCharacterSystem.CharacterMotors,
                KinematicCharacterSystem.PhysicsMovers
            );

            Vector3 updatedEntityPosition =
                movementController.Motor.TransientPosition;

            Vector3 finalCornerPosition =
                movementActionData.Corners[
                    movementActionData.Corners.Length - 1
                ];

            Vector3 toFinalCorner =
                finalCornerPosition - updatedEntityPosition;

            toFinalCorner.y = 0f;

            // Finishes when the target is the last corner and the post-step position is within
            // StoppingDistance of it horizontally.
            if (movementActionData.CurrentCornerIndex >=
                movementActionData.Corners.Length - 1 &&
                toFinalCorner.sqrMagnitude <=
                StoppingDistance * StoppingDistance)
            {
                StopMovementAndFinish(movementController);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets zero movement while keeping the current facing, and clears BaseVelocity so no
        /// leftover speed carries into later steps.
        /// </summary>
        private void StopMovementAndFinish(
            MovementController movementController)
        {
            AICharacterInputs characterInputs =
                new AICharacterInputs
                {
                    MoveVector = Vector3.zero,
                    Look =
                        movementController
                            .Motor
                            .TransientRotation
                };

            movementController.SetInputs(ref characterInputs);
            movementController.Motor.BaseVelocity =
                Vector3.zero;
        }

        public override BattleActionType ActionType =>
            BattleActionType.Move;

        public override Deciders.DeciderType DeciderType =>
            Deciders.DeciderType.Position;

        public override BattleActionData
            MountAndGetFrames(
                EntityProperties entity,
                BattleActionDecisionResult result)
        {
            MovementBattleActionData movementActionData =
                new MovementBattleActionData();

            Vector3 entityPosition =
                entity.KinematicCharacterMotor.TransientPosition;

            UnityEngine.AI.NavMeshPath navMeshPath =
                new UnityEngine.AI.NavMeshPath();

            PositionBattleActionDeciderResult positionResult =
                (PositionBattleActionDeciderResult)result;

            // The target must be farther than StoppingDistance, measured here in full 3D with
            // height included. A path must also be found across all areas and have at least one
            // corner. The && chain skips path calculation when the target is already in reach.
            bool canMove =
                (positionResult.Position -
                 entityPosition).sqrMagnitude >
                StoppingDistance * StoppingDistance &&
                UnityEngine.AI.NavMesh.CalculatePath(
                    entityPosition,
                    positionResult.Position,
                    UnityEngine.AI.NavMesh.AllAreas,
                    navMeshPath
                ) &&
                navMeshPath.corners.Length > 0;

            if (canMove)
            {
                movementActionData.Corners =
                    navMeshPath.corners;

                // Corner 0 is the start of the path, so walking aims at corner 1 when there is
                // one.
                movementActionData.CurrentCornerIndex =
                    movementActionData.Corners.Length > 1
                        ? 1
                        : 0;

                movementActionData.TotalFrames =
                    CalculatePathFrames(
                        movementActionData.Corners,
                        entity.MovementController
                    );
            }
            else
            {
                movementActionData.TotalFrames = 0;
            }

            return movementActionData;
        }

        /// <summary>
        /// Counts ticks as horizontal path length minus StoppingDistance, divided by one tick's
        /// maximum travel and rounded up. For corners (0,0,0), (3,0,0) and (3,0,4), the length 7
        /// less 0.15 is 6.85, which gives 69 ticks at 0.1 per tick. Paths with fewer than two
        /// corners, or a near-zero speed, give 0.
        /// </summary>
        private int CalculatePathFrames(
            Vector3[] corners,
            MovementController movementController)
        {
            if (corners == null || corners.Length < 2)
                return 0;

            float totalDistance = 0f;

            for (int i = 1; i < corners.Length; i++)
            {
                Vector3 segment =
                    corners[i] - corners[i - 1];

                segment.y = 0f;

                totalDistance += segment.magnitude;
            }

            float movementDistance =
                Mathf.Max(0f, totalDistance - StoppingDistance);

            float maximumDistancePerFrame =
                movementController.MaxStableMoveSpeed *
                BattleTimeline.TickDelta;

            if (maximumDistancePerFrame <= 0.0001f)
                return 0;

            return Mathf.CeilToInt(
                movementDistance /
                maximumDistancePerFrame
            );
        }

    }
}
