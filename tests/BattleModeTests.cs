/*
 * Plays whole battles through BattleScene by feeding it text commands (frames, click, aim, press).
 * Each test then reads back the decision panel, the frame counter text, animator states and marker
 * positions. The assembly-wide attribute turns off parallel runs, because tests share the static
 * player loop and FindObjectsOfType searches every live object. xUnit builds a new instance per
 * test, so each test starts with a fresh scene, which Dispose tears down.
 */
using System;
using System.Linq;
using Code.OfficeGame.BattleMode.Actions;
using Code.OfficeGame.BattleMode.Actions.Player;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OfficeGame.Tests
{
    public class BattleModeTests : IDisposable
    {
        private static readonly int WalkBlend = Animator.StringToHash("WalkBlend");
        private static readonly int Stugger = Animator.StringToHash("Stugger");

        private readonly BattleScene _scene = new();

        public void Dispose() => _scene.Dispose();

        private void Play(params string[] commands)
        {
            foreach (var command in commands)
                _scene.Run(command);
        }

        /// <summary>
        /// An open decision panel means the battle is waiting for a player choice.
        /// </summary>
        private bool PanelOpen => _scene.DecisionPanel.gameObject.activeSelf;
        private string Frame => _scene.TimelinePanel.frameText.text;
        private static AnimatorStateInfo State(EntityProperties entity) => entity.animator.GetCurrentAnimatorStateInfo(0);
        private static Vector3[] Markers => Object.FindObjectsOfType<PlayerDecisionMarker>()
            .Select(m => m.transform.position).ToArray();

        private static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.001f) =>
            Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, was {actual}");

        [Fact]
        public void BattleLoopAsksEachEntityThenPlaysUntilAnActionIsDone()
        {
            // After the first frame the panel offers its buttons in exactly this order.
            Play("frames 1");
            Assert.Equal(new[] { "Move", "Wait", "Stugger", "None" }, Object.FindObjectsOfType<Button>().Select(b => b.name));

            // Still open after the hero's answer, because the buddy is asked next.
            Play("click Wait", "frames 2");
            Assert.True(PanelOpen);

            // The buddy picks Stugger and play starts; the counter reads 30 after 30 frames.
            Play("click Stugger", "frames 2", "frames 30");
            Assert.False(PanelOpen);
            Assert.Equal("30", Frame);

            // Play halts at 45, when Stugger ends ahead of the 120-tick Wait, and the panel opens
            // again. A single click then resumes play, so only the entity whose action ended is
            // asked.
            Play("frames 100");
            Assert.Equal("45", Frame);
            Assert.True(PanelOpen);

            Play("click Wait", "frames 3");
            Assert.False(PanelOpen);

            // Destroying the entry point stops the loop, so the counter no longer moves.
            var frame = Frame;
            Object.Destroy(_scene.EntryPoint.gameObject);
            Play("frames 10");
            Assert.Equal(frame, Frame);
        }

        [Fact]
        public void WaitLastsOneHundredTwentyTicksInWalkBlend()
        {
            // The model is offset first; Wait is expected to put it back to zero.
            _scene.Hero.animator.transform.localPosition = new Vector3(0f, 0.3f, 0f);
            Play("frames 1", "click Wait", "frames 2", "click Wait", "frames 2", "frames 119");
            Assert.False(PanelOpen);
            Assert.Equal(WalkBlend, State(_scene.Hero).shortNameHash);
            Assert.Equal(Vector3.zero, _scene.Hero.animator.transform.localPosition);

            // The 120th tick finishes Wait and reopens the panel.
            Play("frames 1");
            Assert.Equal("120", Frame);
            Assert.True(PanelOpen);
        }

        [Fact]
        public void MoveWalksToTheMarkedPointAndStopsFacingIt()
        {
            // Aiming at ground point (4, 3) and marking drops one marker there.
            Play("frames 1", "click Move", "frames 2", "aim 4 3", "press MarkPosition");
            AssertNear(new Vector3(4f, 0f, 3f), Assert.Single(Markers));

            // Selecting runs a preview for 30 frames; confirming removes the marker.
            Play("press SelectPosition", "frames 30", "press ConfirmPosition", "frames 2");
            Assert.Empty(Markers);
            Play("click Wait", "frames 300");

            var hero = _scene.Hero.transform;
            // The 5-unit move is done at tick 73, before the buddy's Wait ends. The hero faces
            // along (4, 3) / 5 = (0.8, 0, 0.6).
            Assert.Equal("73", Frame);
            Assert.True((new Vector3(4f, 0f, 3f) - hero.position).magnitude <= 0.15f, $"stopped at {hero.position}");
            AssertNear(new Vector3(0.8f, 0f, 0.6f), hero.forward);
            Assert.Equal(new Vector3(3f, 0f, 0f), _scene.Buddy.transform.position);
        }

        [Fact]
        public void CancelledPositionAsksTheSameEntityAgainWithNothingMoved()
        {
            Play("frames 1", "click Move", "frames 2", "aim 4 3", "press MarkPosition", "press SelectPosition", "frames 20");
            Assert.NotEqual(Vector3.zero, _scene.Hero.transform.position);

            // Cancelling puts the previewed hero back at the origin, clears the markers and asks
            // the hero again. The Wait click then moves on to the buddy, so the panel stays open.
            Play("press CancelPosition", "frames 2");
            Assert.True(PanelOpen);
            Assert.Empty(Markers);
            Assert.Equal(Vector3.zero, _scene.Hero.transform.position);

            Play("click Wait", "frames 3");
            Assert.True(PanelOpen);
        }

        [Fact]
        public void NoneAsksTheSameEntityAgain()
        {
            // None makes the hero answer again. After its Wait the buddy is being asked, and
            // nothing has played yet.
            Play("frames 1", "click None", "frames 2", "click Wait", "frames 3");
            Assert.True(PanelOpen);
            Assert.Equal("0", Frame);
        }

        [Fact]
        public void StaggerPlaysForItsConfigFramesThenWalkBlend()
        {
            // Hero Stugger, buddy Wait; the first played tick already shows Stugger.
            Play("frames 1", "click Stugger", "frames 2", "click Wait", "frames 2", "frames 1");
            Assert.Equal(Stugger, State(_scene.Hero).shortNameHash);

            Play("frames 100");
            Assert.Equal("45", Frame);
            Assert.Equal(WalkBlend, State(_scene.Hero).shortNameHash);
            Assert.True(PanelOpen);
        }

        [Fact]
        public void PreviewPlaysOverAndOverAndPutsEveryEntityBackAfterEachPass()
        {
            // The hero picks Stugger and the buddy previews a Move to (3, 4); the preview plays
            // the hero's Stugger as well.
            Play("frames 1", "click Stugger", "frames 2", "click Move", "frames 2", "aim 3 4", "press MarkPosition",
                "press SelectPosition", "frames 30");
            Assert.True(_scene.Buddy.transform.position.z > 1f);
            Assert.Equal(Stugger, State(_scene.Hero).shortNameHash);

            // By now a pass has ended: the buddy is back at its start, and the hero's animator is
            // back at WalkBlend with time 0.
            Play("frames 29");
            Assert.Equal(new Vector3(3f, 0f, 0f), _scene.Buddy.transform.position);
            Assert.Equal(WalkBlend, State(_scene.Hero).shortNameHash);
            Assert.Equal(0f, State(_scene.Hero).normalizedTime);

            // The next pass has started the move again.
            Play("frames 10");
            Assert.True(_scene.Buddy.transform.position.z > 0f);

            // Once confirmed, play stops at 45, when Stugger finishes.
            Play("press ConfirmPosition", "frames 2", "frames 100");
            Assert.Equal("45", Frame);
        }

        [Fact]
        public void PreviewStopsAndPutsEntitiesBackWhenTheBattleModeIsDestroyed()
        {
            Play("frames 1", "click Wait", "frames 2", "click Move", "frames 2", "aim 3 4", "press MarkPosition",
                "press SelectPosition", "frames 10");
            // Destroying the battle mode mid-preview must still leave the buddy at its start.
            Object.Destroy(_scene.EntryPoint.gameObject);
            Play("frames 60");
            Assert.Equal(new Vector3(3f, 0f, 0f), _scene.Buddy.transform.position);
        }
    }
}
