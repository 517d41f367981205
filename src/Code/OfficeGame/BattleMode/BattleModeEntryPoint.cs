/*
 * Assembles and starts a battle in Start from the four public fields, which must be set
 * beforehand. One CameraStateMachine on battleCamera, switched to a CameraBattleModeState, is
 * shared by the timeline and the position decider. That decider also gets a MarkerManager built on
 * the PlayerDecisionMarkerConfig asset and its own new InputService. The BattleTimeline receives
 * both panels, four action objects and two deciders.
 */
using System.Collections.Generic;
using Code.Game.OfficeGame.BattleMode;
using Code.Infrastructure.Camera;
using Code.Infrastructure.Input;
using Code.Infrastructure.Utils;
using Code.OfficeGame.BattleMode.Actions;
using Code.OfficeGame.BattleMode.Actions.Deciders;
using Code.OfficeGame.BattleMode.Actions.Player;
using Code.OfficeGame.BattleMode.Marker;
using Code.OfficeGame.BattleMode.Timeline;
using Code.OfficeGame.BattleMode.UI;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Code.OfficeGame.BattleMode
{
    public class BattleModeEntryPoint : MonoBehaviour
    {
        public Camera battleCamera;
        public BattleTimelinePanel timelinePanel;
        public BattleActionDecisionPanel decisionPanel;
        public List<EntityProperties> entities;

        private void Start()
        {
            var cameraStateMachine = new CameraStateMachine(battleCamera);
            cameraStateMachine.EnterState(new CameraBattleModeState());
            var markerManager = new MarkerManager(new SingleConfig<PlayerDecisionMarkerConfig>());

            var battleTimeline = new BattleTimeline(
                timelinePanel,
                new BattleAction[]
                {
                    new BattleActionNone(),
                    new BattleActionMove(),
                    new BattleActionWait(),
                    new BattleActionStugger(new MultipleConfig<BattleActionParameters>())
                },
                new BattleActionDecider[]
                {
                    new AsIsBattleActionDecider(),
                    new BattleActionPositionDecider(cameraStateMachine, new InputService(), markerManager)
                },
                decisionPanel,
                cameraStateMachine);

            // Forget starts the loop without awaiting it, so Start returns at once; destroying
            // this component cancels destroyCancellationToken, which the loop receives.
            battleTimeline.RunBattleLoopAsync(entities, destroyCancellationToken).Forget();
        }
    }
}
