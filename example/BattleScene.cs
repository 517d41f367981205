/*
 * Builds a small battle scene in code and drives it with text commands. The constructor lays down
 * a ground collider, a top-down camera, two entities and both UI panels, then hands them to a
 * BattleModeEntryPoint, whose Start begins the battle once frames run. Run advances frames, clicks
 * buttons, moves the camera or performs input actions. Describe reports the timeline text, the
 * panel, the markers and each entity's pose and animation state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Code.Game.Gameplay.Player;
using Code.OfficeGame.BattleMode;
using Code.OfficeGame.BattleMode.Actions;
using Code.OfficeGame.BattleMode.Actions.Player;
using Code.OfficeGame.BattleMode.UI;
using KinematicCharacterController;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public class BattleScene : IDisposable
    {
        /// <summary>
        /// Maps state hashes back to names for Describe; any other hash prints "?".
        /// </summary>
        private static readonly Dictionary<int, string> StateNames =
            new[] { "WalkBlend", "Stugger" }.ToDictionary(Animator.StringToHash);

        public readonly Camera Camera;
        public readonly EntityProperties Hero;
        public readonly EntityProperties Buddy;
        public readonly BattleActionDecisionPanel DecisionPanel;
        public readonly BattleTimelinePanel TimelinePanel;
        public readonly BattleModeEntryPoint EntryPoint;

        public BattleScene()
        {
            var ground = new GameObject("Ground");
            ground.layer = LayerMask.NameToLayer("Environment");
            // A box 1 unit tall centred at y = -0.5 has its top at y = 0, where the entities
            // stand.
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);

            Camera = new GameObject("Camera").AddComponent<Camera>();
            Aim(0f, 0f);

            Hero = CreateEntity("Hero", Vector3.zero);
            Buddy = CreateEntity("Buddy", new Vector3(3f, 0f, 0f));

            DecisionPanel = new GameObject("DecisionPanel").AddComponent<BattleActionDecisionPanel>();
            DecisionPanel.gameObject.SetActive(false);
            TimelinePanel = new GameObject("TimelinePanel").AddComponent<BattleTimelinePanel>();
            // OnFrameTick writes into this Text and Describe reads it, so it must exist before any
            // frame runs.
            TimelinePanel.frameText = TimelinePanel.gameObject.AddComponent<Text>();

            EntryPoint = new GameObject("BattleMode").AddComponent<BattleModeEntryPoint>();
            // These are set right after AddComponent, so they are in place when Start reads them
            // on the first frame.
            EntryPoint.battleCamera = Camera;
            EntryPoint.timelinePanel = TimelinePanel;
            EntryPoint.decisionPanel = DecisionPanel;
            EntryPoint.entities = new List<EntityProperties> { Hero, Buddy };
        }

        public void Run(string command)
        {
            // Blank input has no first word and an unknown word matches no case, so neither does
            // anything; a missing argument throws IndexOutOfRangeException.
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "frames":
                    // "frames 3" runs three frames; a count of zero or less runs none.
                    for (var frame = int.Parse(words[1]); frame > 0; frame--)
                        PlayerLoop.RunFrame();
                    break;
                case "click":
                    // Picks the first button on an active object with exactly that name, such as
                    // "Move"; no match does nothing.
                    Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1])?.onClick.Invoke();
                    break;
                case "aim":
                    Aim(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "press":
                    // Performs the last enabled action with that name; no match does nothing.
                    InputSystem.ListEnabledActions().LastOrDefault(a => a.name == words[1])?.Perform();
                    break;
            }
        }

        public string Describe()
        {
            var view = new StringBuilder();
            view.AppendLine($"timeline: {TimelinePanel.frameText.text}");
            view.AppendLine(DecisionPanel.gameObject.activeSelf
                ? $"panel: open [{string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.name))}]"
                : "panel: closed");
            foreach (var marker in Object.FindObjectsOfType<PlayerDecisionMarker>())
                view.AppendLine($"marker: {marker.name} at {marker.transform.position}");
            foreach (var entity in new[] { Hero, Buddy })
            {
                var state = entity.animator.GetCurrentAnimatorStateInfo(0);
                // Before any movement this gives, for example, "Hero: at (0.00, 0.00, 0.00) facing
                // (0.00, 0.00, 1.00), WalkBlend 0.00".
                view.AppendLine($"{entity.name}: at {entity.transform.position} facing {entity.transform.forward}, " +
                                $"{StateNames.GetValueOrDefault(state.shortNameHash, "?")} {state.normalizedTime.ToString("F2", CultureInfo.InvariantCulture)}");
            }
            return view.ToString();
        }

        public void Dispose() => PlayerLoop.Stop();

        private void Aim(float x, float z)
        {
            Camera.transform.position = new Vector3(x, 10f, z);
            // Looks straight down from 10 units above (x, z), with world +z at the top of the
            // view.
            Camera.transform.rotation = Quaternion.LookRotation(new Vector3(0f, -1f, 0f), Vector3.forward);
        }

        private static EntityProperties CreateEntity(string name, Vector3 position)
        {
            var entity = new GameObject(name);
            // The object stays inactive while its components are wired, so MovementController's
            // Awake, which needs Motor, waits until SetActive(true) at the end.
            entity.SetActive(false);
            entity.transform.position = position;

            var model = new GameObject(name + "Model");
            model.transform.parent = entity.transform;
            var animator = model.AddComponent<Animator>();
            animator.Play(Animator.StringToHash("WalkBlend"), 0, 0f);

            var motor = entity.AddComponent<KinematicCharacterMotor>();
            var movementController = entity.AddComponent<MovementController>();
            movementController.Motor = motor;
            // A unit-length move input therefore moves the entity 4 units per second.
            movementController.MaxStableMoveSpeed = 4f;

            var properties = entity.AddComponent<EntityProperties>();
            properties.animator = animator;
            properties.MovementController = movementController;
            properties.KinematicCharacterMotor = motor;
            properties.battleActionTypes = new[]
                { BattleActionType.Move, BattleActionType.Wait, BattleActionType.Stugger, BattleActionType.None };

            entity.SetActive(true);
            return properties;
        }
    }
}
