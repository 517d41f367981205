/*
 * Holds the state of an action running for one entity, with snapshot and restore so the battle
 * timeline can rewind previews. GetSnapshot builds a new object of the same subtype, while
 * RestoreSnapshot copies values back into this existing instance. For a snapshot of another
 * subtype, each class copies either nothing or only TotalFrames.
 */
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions
{
    public abstract class BattleActionData
    {
        /// <summary>
        /// Length of the action in frames; the timeline uses it as the length of a preview pass.
        /// </summary>
        public int TotalFrames;

        public abstract BattleActionData GetSnapshot();
        public abstract void RestoreSnapshot(BattleActionData snapshot);
    }

    public class MovementBattleActionData : BattleActionData
    {
        public Vector3 Position;
        public Quaternion Rotation;

        public UnityEngine.AI.NavMeshPath Path;

        public Vector3[] Corners;

        public int CurrentCornerIndex;

        /// <summary>
        /// Corners is copied element by element, so later changes to the live array do not alter
        /// the snapshot; Path is passed by reference, so snapshot and original share one
        /// NavMeshPath object.
        /// </summary>
        public override BattleActionData GetSnapshot()
        {
            Vector3[] cornersCopy = null;
            if (Corners != null)
            {
                cornersCopy = new Vector3[Corners.Length];
                System.Array.Copy(Corners, cornersCopy, Corners.Length);
            }
            return new MovementBattleActionData
            {
                TotalFrames = TotalFrames,
                Position = Position,
                Rotation = Rotation,
                Path = Path,
                Corners = cornersCopy,
                CurrentCornerIndex = CurrentCornerIndex,
            };
        }

        /// <summary>
        /// TotalFrames is taken from a snapshot of any type before the type check; the remaining
        /// fields come only from a movement snapshot.
        /// </summary>
        public override void RestoreSnapshot(BattleActionData snapshot)
        {
            TotalFrames = snapshot.TotalFrames;
                
            if (snapshot is not MovementBattleActionData data) return;
            
            Position = data.Position;
            Rotation = data.Rotation;
            Path = data.Path;
            CurrentCornerIndex = data.CurrentCornerIndex;

            if (data.Corners != null)
            {
                // The existing array is reused when the lengths match, so restoring a path of
                // equal length allocates nothing; a null snapshot array clears the field.
                if (Corners == null || Corners.Length != data.Corners.Length)
                    Corners = new Vector3[data.Corners.Length];
                System.Array.Copy(data.Corners, Corners, data.Corners.Length);
            }
            else
                Corners = null;
        }
    }

    public class NoneBattleActionData : BattleActionData
    {
        public override BattleActionData GetSnapshot()
        {
            return new NoneBattleActionData();
        }

        /// <summary>
        /// Copies TotalFrames from a snapshot of any subtype.
        /// </summary>
        public override void RestoreSnapshot(BattleActionData snapshot)
        {
            TotalFrames = snapshot.TotalFrames;
        }
    }

    public class StuggerActionData : BattleActionData
    {
        public int CurrentFrame;

        public override BattleActionData GetSnapshot()
        {
            return new StuggerActionData
            {
                TotalFrames = TotalFrames,
                CurrentFrame = CurrentFrame,
            };
        }

        public override void RestoreSnapshot(BattleActionData snapshot)
        {
            // A snapshot of another subtype leaves every field unchanged.
            if (snapshot is not StuggerActionData data) return;
            TotalFrames = data.TotalFrames;
            CurrentFrame = data.CurrentFrame;
        }
    }

    public class WaitBattleActionData : BattleActionData
    {
        public int WaitFrames;

        public bool StartedWaiting = false;

        public override BattleActionData GetSnapshot()
        {
            return new WaitBattleActionData
            {
                TotalFrames = TotalFrames,
                WaitFrames = WaitFrames,
                StartedWaiting = StartedWaiting,
            };
        }

        public override void RestoreSnapshot(BattleActionData snapshot)
        {
            // TotalFrames comes from any snapshot; WaitFrames and StartedWaiting come only from a
            // wait snapshot.
            TotalFrames = snapshot.TotalFrames;
            if (snapshot is not WaitBattleActionData data) return;
            WaitFrames = data.WaitFrames;
            StartedWaiting = data.StartedWaiting;
        }
    }
}
