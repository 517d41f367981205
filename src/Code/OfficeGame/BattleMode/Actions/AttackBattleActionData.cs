using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions
{
    public class AttackBattleActionData : BattleActionData
    {
        public int CurrentFrame;

        public override BattleActionData GetSnapshot()
        {
            var data = new AttackBattleActionData
            {
                TotalFrames = TotalFrames,
                CurrentFrame = CurrentFrame,
            };
            return data;
        }

        public override void RestoreSnapshot(BattleActionData snapshot)
        {
            if (snapshot is not AttackBattleActionData data) return;
            TotalFrames = data.TotalFrames;
            CurrentFrame = data.CurrentFrame;
        }
    }
}
