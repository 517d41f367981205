/*
 * Plays the Stugger animation state for a fixed number of ticks, then returns the animator to
 * WalkBlend. The length comes from the one BattleActionParameters asset whose type is Stugger,
 * picked once in the constructor. Data of any other type ends the action at once.
 */
using System.Linq;
using Code.Infrastructure.Utils;
using Code.OfficeGame.BattleMode.Actions.Deciders;

namespace Code.OfficeGame.BattleMode.Actions
{
    public class BattleActionStugger : BattleAction
    {
        private BattleActionParameters _actionParameters;

        private int EntryStateHash => UnityEngine.Animator.StringToHash("WalkBlend");
        private int StuggerStateHash => UnityEngine.Animator.StringToHash("Stugger");

        /// <summary>
        /// SingleOrDefault throws if more than one config has the Stugger type.
        /// </summary>
        public BattleActionStugger(MultipleConfig<BattleActionParameters> config) =>
            _actionParameters =
                config.Configs.SingleOrDefault(x => x.ActionType == ActionType);

        public override BattleActionType ActionType => BattleActionType.Stugger;
        public override DeciderType DeciderType => DeciderType.AsIs;

        public override BattleActionData MountAndGetFrames(EntityProperties entity,
            BattleActionDecisionResult result)
        {
            return new StuggerActionData
            {
                TotalFrames = _actionParameters.TotalFrames
            };
        }

        public override bool Tick(float tickDelta,
            EntityProperties entity,
            BattleActionDecisionResult battleActionDecisionResult,
            BattleActionData battleActionData)
        {
            if (battleActionData is not StuggerActionData stuggerActionData)
                return true;

            if (stuggerActionData.CurrentFrame == 0)
            {
                entity.animator.Play(StuggerStateHash, layer: 0, normalizedTime: 0);
            }

            stuggerActionData.CurrentFrame++;

            // Counts against the config's TotalFrames, not the data's. With 3, ticks one and two
            // return false, and the third switches back to WalkBlend and returns true.
            if (stuggerActionData.CurrentFrame >= _actionParameters.TotalFrames)
            {
                entity.animator
                    .Play(EntryStateHash, layer: 0, normalizedTime: 0);

                return true;
            }

            return false;
        }
    }
}
