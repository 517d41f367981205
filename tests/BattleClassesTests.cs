/*
 * Checks single battle classes outside a full battle: forced decisions in the timeline,
 * EntityHitBoxes overlap checks, HoloCop simulation and cancellation, and config loading. Tests
 * build scenes or bare GameObjects by hand, fill private serialized fields by reflection through
 * SetField, and make colliders with Box. Time moves only when Frames steps the PlayerLoop, so work
 * started with Forget advances just that far. Dispose stops the PlayerLoop after every test.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Code.Game.Entities;
using Code.Game.Gameplay.Player;
using Code.Game.OfficeGame.BattleMode;
using Code.Infrastructure.Camera;
using Code.Infrastructure.Utils;
using Code.OfficeGame.BattleMode.Actions;
using Code.OfficeGame.BattleMode.Actions.Deciders;
using Code.OfficeGame.BattleMode.Actions.HoloCopy;
using Code.OfficeGame.BattleMode.Actions.Player;
using Code.OfficeGame.BattleMode.HitBoxes;
using Code.OfficeGame.BattleMode.Timeline;
using Cysharp.Threading.Tasks;
using Example;
using KinematicCharacterController;
using UnityEngine;
using Xunit;

namespace OfficeGame.Tests
{
    public class BattleClassesTests : IDisposable
    {
        /// <summary>
        /// Compared with the shortNameHash of the current state on animator layer 0.
        /// </summary>
        private static readonly int Stugger = Animator.StringToHash("Stugger");

        public void Dispose() => PlayerLoop.Stop();

        /// <summary>
        /// A zero or negative count runs no frame.
        /// </summary>
        private static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
                PlayerLoop.RunFrame();
        }

        /// <summary>
        /// GetField returns null for a misspelt name, or for a private field declared on a base
        /// class, and SetValue then throws NullReferenceException.
        /// </summary>
        private static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(target, value);

        private static BoxCollider Box(string name, Vector3 position, Transform parent = null, string layer = "HitBox")
        {
            var box = new GameObject(name).AddComponent<BoxCollider>();
            box.transform.parent = parent;
            box.transform.position = position;
            box.gameObject.layer = LayerMask.NameToLayer(layer);
            return box;
        }

        [Fact]
        public void ForcedActionReplacesTheEntitysActionFromTheNextTick()
        {
            // Turned off so the test drives its own timeline, built below.
            var scene = new BattleScene();
            scene.EntryPoint.enabled = false;
            var cameraStateMachine = new CameraStateMachine(scene.Camera);
            cameraStateMachine.EnterState(new CameraBattleModeState());
            var timeline = new BattleTimeline(scene.TimelinePanel,
                new BattleAction[] { new BattleActionWait(), new BattleActionStugger(new MultipleConfig<BattleActionParameters>()) },
                new BattleActionDecider[] { new AsIsBattleActionDecider() },
                scene.DecisionPanel, cameraStateMachine);
            // Not awaited: the loop over Hero, then Buddy, advances only as frames run.
            timeline.RunBattleLoopAsync(new List<EntityProperties> { scene.Hero, scene.Buddy }, CancellationToken.None).Forget();
            // One frame opens the decision panel. Each click Wait, with the frames after it,
            // answers for one entity, and the twelve frames that follow play both Waits.
            Frames(1);
            scene.Run("click Wait");
            Frames(2);
            scene.Run("click Wait");
            Frames(12);

            // Forces a 45-frame Stugger on the hero in the middle of its Wait; the animator must
            // keep its old state until the next frame.
            timeline.ForceDecideAction(scene.Hero.GetEntityId(), new StuggerActionData { TotalFrames = 45 },
                new AsIsBattleActionDeciderResult { ActionType = BattleActionType.Stugger });
            Assert.NotEqual(Stugger, scene.Hero.animator.GetCurrentAnimatorStateInfo(0).shortNameHash);

            Frames(1);
            Assert.Equal(Stugger, scene.Hero.animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
            Assert.NotEqual(Stugger, scene.Buddy.animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
        }

        [Fact]
        public void HitCheckReportsOthersHitBoxesOverlappingTheBodyPart()
        {
            var attacker = new GameObject("Attacker");
            // Kept inactive until bodyParts is written, so whatever EntityHitBoxes does when
            // enabled sees the filled list.
            attacker.SetActive(false);
            var fist = Box("Fist", new Vector3(0f, 1f, 1f), attacker.transform, "Default");
            Box("OwnBody", new Vector3(0f, 1f, 0.5f), attacker.transform);
            // Taking each box as one unit wide, the fist spans z 0.5 to 1.5. OwnBody (0 to 1)
            // overlaps but belongs to the same object. Target (1.1 to 2.1) overlaps. Bystander at
            // x 5 does not. Wall (0.7 to 1.7) overlaps but sits on Environment. So only Target is
            // expected.
            var target = Box("Target", new Vector3(0f, 1f, 1.6f));
            Box("Bystander", new Vector3(5f, 1f, 0f));
            Box("Wall", new Vector3(0f, 1f, 1.2f), layer: "Environment");
            var hitBoxes = attacker.AddComponent<EntityHitBoxes>();
            SetField(hitBoxes, "bodyParts", new List<HitBoxPart> { new() { PartType = HitBoxPartType.RightHand, Collider = fist } });
            attacker.SetActive(true);

            var hits = new List<Collider>();
            hitBoxes.CheckHitsForCurrentFrame(hits.Add, HitBoxPartType.RightHand);

            Assert.Equal(new Collider[] { target }, hits);
            // The check is expected to leave the body-part collider disabled afterwards.
            Assert.False(fist.enabled);
        }

        [Fact]
        public void HoloCopyRunsTheActionFromTheSnapshotAndHidesWhenCancelled()
        {
            var scene = new BattleScene();
            scene.EntryPoint.enabled = false;
            var copy = new GameObject("HoloCop");
            copy.SetActive(false);
            var model = new GameObject("HoloModel");
            model.transform.parent = copy.transform;
            var motor = copy.AddComponent<KinematicCharacterMotor>();
            var controller = copy.AddComponent<MovementController>();
            controller.Motor = motor;
            controller.MaxStableMoveSpeed = 6f;
            var holo = copy.AddComponent<HoloCop>();
            // Reflection wires the copy's own motor, controller and animator, and the hero's motor
            // and animator as its origin.
            SetField(holo, "movementController", controller);
            SetField(holo, "motor", motor);
            SetField(holo, "originMotor", scene.Hero.KinematicCharacterMotor);
            SetField(holo, "animator", model.AddComponent<Animator>());
            SetField(holo, "originAnimator", scene.Hero.animator);
            scene.Hero.KinematicCharacterMotor.SetPositionAndRotation(new Vector3(1f, 0f, 1f), Quaternion.identity);

            var steps = 0;
            var cancellation = new CancellationTokenSource();
            // Each step steers forward, plays Stugger, moves every kinematic character by
            // deltaTime, and returns true on every tenth call.
            holo.Simulate((cop, deltaTime) =>
            {
                var inputs = new AICharacterInputs { MoveVector = Vector3.forward, Look = Quaternion.identity };
                cop.Controller.SetInputs(ref inputs);
                cop.Animator.Play(Stugger, 0, 0f);
                KinematicCharacterSystem.Simulate(deltaTime, KinematicCharacterSystem.CharacterMotors,
                    KinematicCharacterSystem.PhysicsMovers);
                return ++steps % 10 == 0;
            }, cancellation.Token).Forget();
            Assert.True(copy.activeSelf);

            // Fifteen frames give fifteen steps. The copy ends 0.5 along z past the hero's spot,
            // while the hero itself stays put.
            Frames(15);
            Assert.Equal(15, steps);
            Assert.True((new Vector3(1f, 0f, 1.5f) - copy.transform.position).magnitude < 0.001f);
            Assert.Equal(new Vector3(1f, 0f, 1f), scene.Hero.transform.position);

            // Cancelling hides the copy within one frame, puts it back on the hero's position and
            // resets its animator to WalkBlend.
            cancellation.Cancel();
            Frames(1);
            Assert.False(copy.activeSelf);
            Assert.Equal(new Vector3(1f, 0f, 1f), copy.transform.position);
            Assert.Equal(Animator.StringToHash("WalkBlend"), holo.Animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
        }

        [Fact]
        public void ConfigsLoadFromTheirResourcesPath()
        {
            // Exactly one BattleActionParameters asset is expected: Stugger with 45 frames, the
            // length the battle tests check the counter against.
            var stagger = Assert.Single(new MultipleConfig<BattleActionParameters>().Configs);
            Assert.Equal(BattleActionType.Stugger, stagger.ActionType);
            Assert.Equal(45, stagger.TotalFrames);

            var marker = new SingleConfig<PlayerDecisionMarkerConfig>().Config.PlayerDecisionMarkerPrefab;
            Assert.Equal("PlayerDecisionMarker", marker.name);
        }
    }
}
