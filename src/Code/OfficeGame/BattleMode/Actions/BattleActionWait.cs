/*
 * Holds an entity idle for a fixed count of ticks. On its first tick it puts the animator into
 * WalkBlend, then it counts WaitFrames down to zero.
 */
using System.Runtime;
using Code.Infrastructure.Utils;
using Code.OfficeGame.BattleMode.Actions.Deciders;

namespace Code.OfficeGame.BattleMode.Actions
{

    public class BattleActionWait : BattleAction
    {
        private int EntryStateHash => UnityEngine.Animator.StringToHash("WalkBlend");

        public override bool Tick(float tickDelta,
            EntityProperties entity,
            BattleActionDecisionResult battleActionDecisionResult,
            BattleActionData battleActionData)
        {
            if (battleActionData is not WaitBattleActionData waitBattleActionData)
                return true;

            // First tick only: play WalkBlend from its start, and use a zero-length Update so the
            // pose applies at once.
            if (!waitBattleActionData.StartedWaiting)
            {
                waitBattleActionData.StartedWaiting = true;
                var animator = entity.animator;
                animator.Play(EntryStateHash, 0,0);
                animator.Update(0f);
                animator.ResetAnimatorPosition();
            }

            // Starting from 120, the 120th tick brings the count to 0 and ends the action.
            waitBattleActionData.WaitFrames--;

            if (waitBattleActionData.WaitFrames <= 0)
                return true;

            return false;
        }

        public override BattleActionType ActionType => BattleActionType.Wait;
        public override DeciderType DeciderType => DeciderType.AsIs;

        public override BattleActionData MountAndGetFrames(EntityProperties entity, BattleActionDecisionResult result)
        {
            return new WaitBattleActionData
            {
                WaitFrames = 120
            };
        }
    }
}
