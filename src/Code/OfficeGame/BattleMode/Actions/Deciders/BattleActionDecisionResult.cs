/*
 * Decision results come in three shapes: a position and rotation, a frame count, or no payload.
 * Each can copy itself with GetSnapshot and take the values back with RestoreSnapshot. All copied
 * fields are value types, so later edits to the original leave a snapshot unchanged.
 */
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions
{
    public abstract class BattleActionDecisionResult
    {
        public BattleActionType ActionType;
        public BattleActionDecisionResultCode ResultCode;
        /// <summary>
        /// GetSnapshot returns a new object of the same concrete type. RestoreSnapshot overwrites
        /// this object's fields from such a copy.
        /// </summary>
        public abstract BattleActionDecisionResult GetSnapshot();
        public abstract void RestoreSnapshot(BattleActionDecisionResult snapshot);
    }

    public class PositionBattleActionDeciderResult : BattleActionDecisionResult
    {
        public Vector3 Position;
        public Quaternion Rotation;

        public override BattleActionDecisionResult GetSnapshot()
        {
            return new PositionBattleActionDeciderResult
            {
                Position = Position,
                Rotation = Rotation,
                ActionType = ActionType,
                ResultCode = ResultCode
            };
        }

        public override void RestoreSnapshot(BattleActionDecisionResult snapshot)
        {
            // A snapshot of another result type is ignored, and every field stays unchanged.
            if (snapshot is not PositionBattleActionDeciderResult positionSnapshot) return;
            Position = positionSnapshot.Position;
            Rotation = positionSnapshot.Rotation;
            ActionType = positionSnapshot.ActionType;
            ResultCode = positionSnapshot.ResultCode;
        }
    }

    public class FrameBattleActionDeciderResult : BattleActionDecisionResult
    {
        public int FrameCount;

        public override BattleActionDecisionResult GetSnapshot()
        {
            return new FrameBattleActionDeciderResult
            {
                FrameCount = FrameCount,
                ActionType = ActionType,
                ResultCode = ResultCode
            };
        }

        public override void RestoreSnapshot(BattleActionDecisionResult snapshot)
        {
            // A snapshot that is not a frame result is likewise ignored.
            if (snapshot is not FrameBattleActionDeciderResult frameSnapshot) return;
            FrameCount = frameSnapshot.FrameCount;
            ActionType = frameSnapshot.ActionType;
            ResultCode = frameSnapshot.ResultCode;
        }
    }

    public class AsIsBattleActionDeciderResult : BattleActionDecisionResult
    {
        public override BattleActionDecisionResult GetSnapshot()
        {
            return new AsIsBattleActionDeciderResult
            {
                ActionType = ActionType,
                ResultCode = ResultCode
            };
        }

        public override void RestoreSnapshot(BattleActionDecisionResult snapshot)
        {
            // Accepts a snapshot of any result type, because only the shared ActionType and
            // ResultCode are copied.
            ActionType = snapshot.ActionType;
            ResultCode = snapshot.ResultCode;
        }
    }
}
