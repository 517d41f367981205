/*
 * Checks snapshot and restore on animators, action data and decider results. Each test takes a
 * snapshot, changes every stored value and expects the restore to bring the snapshot's values
 * back. Two more tests cover deciding: a position decider that was never mounted fails on await,
 * and a move to a point almost under the entity takes zero frames. Dispose stops the PlayerLoop
 * after each test.
 */
using System;
using Code.Infrastructure.Utils;
using Code.OfficeGame.BattleMode.Actions;
using Code.OfficeGame.BattleMode.Actions.Deciders;
using Code.OfficeGame.BattleMode.Timeline;
using Example;
using UnityEngine;
using Xunit;

namespace OfficeGame.Tests
{
    public class BattleRulesTests : IDisposable
    {
        public void Dispose() => PlayerLoop.Stop();

        [Fact]
        public void AnimatorSnapshotRestoresStateTimeParametersLayerWeightAndLocalPose()
        {
            var animator = new GameObject("Model").AddComponent<Animator>();
            int stugger = Animator.StringToHash("Stugger"), speed = Animator.StringToHash("Speed"),
                combo = Animator.StringToHash("Combo"), grounded = Animator.StringToHash("Grounded");
            // These values differ from the ones set after the snapshot, so each restored value can
            // only have come from the snapshot.
            animator.Play(stugger, 0, 0.25f);
            animator.SetFloat(speed, 1.5f);
            animator.SetInteger(combo, 2);
            animator.SetBool(grounded, true);
            animator.SetLayerWeight(0, 0.5f);
            // The snapshot is expected to hold the model's local pose too.
            animator.transform.localPosition = new Vector3(0f, 0.2f, 0f);
            var snapshot = animator.GetSnapshot();

            animator.Play(Animator.StringToHash("WalkBlend"), 0, 0.9f);
            animator.SetFloat(speed, 0f);
            animator.SetInteger(combo, 0);
            animator.SetBool(grounded, false);
            animator.SetLayerWeight(0, 1f);
            // Runs after the reset, so the restored offset of y 0.2 can only come from the
            // snapshot.
            animator.ResetAnimatorPosition();
            animator.RestoreSnapshot(snapshot);

            var state = animator.GetCurrentAnimatorStateInfo(0);
            // fullPathHash is compared with the plain state-name hash; the test expects the two to
            // match.
            Assert.Equal((stugger, 0.25f), (state.fullPathHash, state.normalizedTime));
            Assert.Equal((1.5f, 2, true), (animator.GetFloat(speed), animator.GetInteger(combo), animator.GetBool(grounded)));
            Assert.Equal(0.5f, animator.GetLayerWeight(0));
            Assert.Equal(new Vector3(0f, 0.2f, 0f), animator.transform.localPosition);
        }

        [Fact]
        public void ActionDataSnapshotsKeepTheirTypeAndProgress()
        {
            // Each data type carries its own progress fields, and all of them have TotalFrames.
            var movement = new MovementBattleActionData { TotalFrames = 10, Corners = new[] { Vector3.zero, Vector3.one }, CurrentCornerIndex = 1 };
            var stagger = new StuggerActionData { TotalFrames = 45, CurrentFrame = 7 };
            var wait = new WaitBattleActionData { TotalFrames = 3, WaitFrames = 120, StartedWaiting = true };
            var attack = new AttackBattleActionData { TotalFrames = 30, CurrentFrame = 4 };
            var snapshots = new[] { movement.GetSnapshot(), stagger.GetSnapshot(), wait.GetSnapshot(), attack.GetSnapshot() };

            // Overwriting an element of Corners, not just reassigning the field, checks that the
            // snapshot holds its own copy of the array.
            movement.Corners[1] = Vector3.up;
            movement.CurrentCornerIndex = 2;
            stagger.CurrentFrame = 40;
            wait.WaitFrames = 1;
            wait.StartedWaiting = false;
            attack.CurrentFrame = 20;
            movement.RestoreSnapshot(snapshots[0]);
            stagger.RestoreSnapshot(snapshots[1]);
            wait.RestoreSnapshot(snapshots[2]);
            attack.RestoreSnapshot(snapshots[3]);

            // Snapshots keep the concrete runtime type of the data they came from.
            Assert.Equal(new[] { typeof(MovementBattleActionData), typeof(StuggerActionData), typeof(WaitBattleActionData), typeof(AttackBattleActionData) },
                Array.ConvertAll(snapshots, s => s.GetType()));
            Assert.Equal((Vector3.one, 1), (movement.Corners[1], movement.CurrentCornerIndex));
            Assert.Equal((7, 120, true, 4), (stagger.CurrentFrame, wait.WaitFrames, wait.StartedWaiting, attack.CurrentFrame));
        }

        [Fact]
        public void DecisionResultSnapshotsRestoreTheirDecision()
        {
            var position = new PositionBattleActionDeciderResult { Position = new Vector3(1f, 0f, 2f), ActionType = BattleActionType.Move };
            var frame = new FrameBattleActionDeciderResult { FrameCount = 5, ResultCode = BattleActionDecisionResultCode.Decided };
            var asIs = new AsIsBattleActionDeciderResult { ActionType = BattleActionType.Stugger };
            // Each result type must restore the fields it adds, as well as its ActionType or
            // ResultCode.
            var snapshots = new[] { position.GetSnapshot(), frame.GetSnapshot(), asIs.GetSnapshot() };

            position.Position = Vector3.zero;
            position.ActionType = BattleActionType.Wait;
            frame.FrameCount = 0;
            frame.ResultCode = BattleActionDecisionResultCode.CancelDecision;
            asIs.ActionType = BattleActionType.None;
            position.RestoreSnapshot(snapshots[0]);
            frame.RestoreSnapshot(snapshots[1]);
            asIs.RestoreSnapshot(snapshots[2]);

            Assert.Equal((new Vector3(1f, 0f, 2f), BattleActionType.Move), (position.Position, position.ActionType));
            Assert.Equal((5, BattleActionDecisionResultCode.Decided), (frame.FrameCount, frame.ResultCode));
            Assert.Equal(BattleActionType.Stugger, asIs.ActionType);
        }

        [Fact]
        public void PositionDeciderRefusesToDecideWhenNotMounted()
        {
            // Built with null arguments and never mounted. GetDecision returns without throwing;
            // the error is expected only when the result is read.
            var decision = new BattleActionPositionDecider(null, null, null).GetDecision().GetAwaiter();
            // Assert.Throws needs exactly System.Exception, not a subtype.
            Assert.Equal("Decider is not mounted", Assert.Throws<Exception>(() => decision.GetResult()).Message);
        }

        [Fact]
        public void MoveToWhereTheEntityStandsTakesNoFrames()
        {
            var scene = new BattleScene();
            var hero = scene.Hero;
            var move = new BattleActionMove();
            // The point is 0.1 from the hero at the origin, and such a short move is expected to
            // yield zero frames.
            var data = move.MountAndGetFrames(hero, new PositionBattleActionDeciderResult { Position = new Vector3(0.1f, 0f, 0f) });

            Assert.Equal(0, data.TotalFrames);
            // The first Tick with BattleTimeline.TickDelta reports the action done and leaves the
            // hero in place.
            Assert.True(move.Tick(BattleTimeline.TickDelta, hero, null, data));
            Assert.Equal(Vector3.zero, hero.transform.position);

            // The same move through the scene's commands: after the last frames the counter reads
            // 1 and the hero has not moved.
            foreach (var command in new[] { "frames 1", "click Move", "frames 2", "aim 0.1 0", "press MarkPosition",
                         "press SelectPosition", "frames 5", "press ConfirmPosition", "frames 2", "click Wait", "frames 3" })
                scene.Run(command);
            Assert.Equal(("1", Vector3.zero), (scene.TimelinePanel.frameText.text, hero.transform.position));
        }
    }
}
