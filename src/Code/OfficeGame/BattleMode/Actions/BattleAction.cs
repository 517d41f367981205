/*
 * Base for battle actions, each registered by ActionType and refined through the decider of its
 * DeciderType; the timeline builds per-entity data with MountAndGetFrames, then calls Tick once
 * per simulated frame.
 */
using Code.Infrastructure.Utils;
using Code.OfficeGame.BattleMode.Actions.Deciders;
using Code.OfficeGame.BattleMode.Timeline;

namespace Code.OfficeGame.BattleMode.Actions
{
    public abstract class BattleAction
    {
        /// <summary>
        /// Returns true when the action has finished.
        /// </summary>
        public abstract bool Tick(float tickDelta, EntityProperties entity,
            BattleActionDecisionResult battleActionDecisionResult, BattleActionData battleActionData);
        public abstract BattleActionType ActionType { get; }
        public abstract DeciderType DeciderType { get; }
        public abstract BattleActionData MountAndGetFrames(EntityProperties entity, BattleActionDecisionResult result);

        protected BattleTimeline BattleTimeline;
        public void SetBattleTimeline(BattleTimeline battleTimeline) => BattleTimeline = battleTimeline;
    }
}
