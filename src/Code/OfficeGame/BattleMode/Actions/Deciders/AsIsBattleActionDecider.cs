/*
 * A decider that gathers nothing: GetDecision waits one player-loop frame, then returns Decided.
 * Mounting and unmounting do nothing.
 */
using Cysharp.Threading.Tasks;

namespace Code.OfficeGame.BattleMode.Actions.Deciders
{
    public class AsIsBattleActionDecider : BattleActionDecider
    {
        public override DeciderType DeciderType => DeciderType.AsIs;

        public override async UniTask<BattleActionDecisionResult> GetDecision()
        {
            await UniTask.Yield();

            return new AsIsBattleActionDeciderResult
            {
                ResultCode = BattleActionDecisionResultCode.Decided
            };
        }

        public override void UnmountDecider()
        {
        }

        public override void MountDecider()
        {
            
        }
    }
}
