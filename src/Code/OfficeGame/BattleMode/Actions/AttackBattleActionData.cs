/*
 * Frame state for an attack action: snapshots copy TotalFrames and CurrentFrame, and restoring
 * from a snapshot of another subtype changes nothing.
 */
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions
{
    public class AttackBattleActionData : BattleActionData
    {
        public int CurrentFrame;

        public override BattleActionData GetSnapshot()
        {
            return new AttackBattleActionData
            {
                TotalFrames = TotalFrames,
                CurrentFrame = CurrentFrame,
            };
        }

        public override void RestoreSnapshot(BattleActionData snapshot)
        {
            // Both counters are rewound only when the snapshot is also attack data.
            if (snapshot is not AttackBattleActionData data) return;
            TotalFrames = data.TotalFrames;
            CurrentFrame = data.CurrentFrame;
        }
    }
}
