/*
 * Component holding the references battle actions read from an entity: animator, allowed action
 * types, movement controller, character motor and hitboxes.
 */
using Code.Game.Gameplay.Player;
using Code.OfficeGame.BattleMode.HitBoxes;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions
{
    using KinematicCharacterController;

    public class EntityProperties : MonoBehaviour
    {
        public Animator animator;
        public BattleActionType[] battleActionTypes;
        public MovementController MovementController;
        public KinematicCharacterMotor KinematicCharacterMotor;

        public EntityHitBoxes EntityHitBoxes;
    }
}
