/*
 * Lets the player pick a destination on the map. MountDecider binds four Player input actions and
 * takes two markers from the MarkerManager: a free marker that follows where the camera looks, and
 * a locked one for the chosen point. UnmountDecider releases the markers and unbinds the actions.
 * GetDecision waits until ConfirmPosition, CancelPosition or SelectPosition cancels the shared
 * token source. It then returns the result code and the last selected position.
 */
using System;
using System.Threading;
using Code.Infrastructure.Camera;
using Code.Infrastructure.Input;
using Code.OfficeGame.BattleMode.Actions.Player;
using Code.OfficeGame.BattleMode.Marker;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions.Deciders
{
    using InputAction = UnityEngine.InputSystem.InputAction;
    using UnityEngine.AI;

    public class BattleActionPositionDecider : BattleActionDecider
    {
        private const float StoppingDistance = 0.15f;
        private MarkerManager _markerManager;

        private CameraStateMachine _cameraStateMachine;
        private IInputService _inputService;
        private Vector3 _lastViewedPosition;
        private Vector3 _targetPosition;
        /// <summary>
        /// Mask for the Environment layer only; MarkPosition's raycast hits nothing else.
        /// </summary>
        private LayerMask _navMeshMask;
        private PlayerDecisionMarker _playerDecisionMarker;
        private PlayerDecisionMarker _playerLockedDecisionMarker;
        
        /// <summary>
        /// Exists only while GetDecision is waiting. The handlers cancel it to end the wait, and
        /// through ?. they do nothing when it is null.
        /// </summary>
        private CancellationTokenSource _waitForEnterTokenSource;

        private BattleActionDecisionResultCode _decisionResultCode;

        public BattleActionPositionDecider(CameraStateMachine cameraStateMachine, IInputService inputService,
            MarkerManager markerManager)
        {
            _markerManager = markerManager;
            _cameraStateMachine = cameraStateMachine;
            _inputService = inputService;
            _navMeshMask = LayerMask.GetMask("Environment");
        }

        public override DeciderType DeciderType => DeciderType.Position;

        /// <summary>
        /// Throws if MountDecider has not run. SuppressCancellationThrow turns the cancel into a
        /// normal return. Because the code is reset to Deciding here, a wait ended by
        /// SelectPosition returns Deciding.
        /// </summary>
        public override async UniTask<BattleActionDecisionResult> GetDecision()
        {
            if (!IsMounted)
                throw new Exception("Decider is not mounted");

            _waitForEnterTokenSource = new CancellationTokenSource();
            _decisionResultCode = BattleActionDecisionResultCode.Deciding;

            await UniTask.WaitUntilCanceled(_waitForEnterTokenSource.Token, PlayerLoopTiming.Update)
                .SuppressCancellationThrow();

            _waitForEnterTokenSource.Dispose();
            _waitForEnterTokenSource = null;

            return new PositionBattleActionDeciderResult
            {
                ResultCode = _decisionResultCode,
                Position = _targetPosition
            };
        }

        public override void UnmountDecider()
        {
            if (!IsMounted) return;

            _playerDecisionMarker.Toggle(false);
            _markerManager.ReleaseMarkerInstance(_playerDecisionMarker);

            _markerManager.ReleaseMarkerInstance(_playerLockedDecisionMarker);
            
            _inputService.UnbindActionPerformed(InputActionMap.Player,
                PlayerAction.SelectPosition,
                SelectPosition);
            _inputService.UnbindActionPerformed(InputActionMap.Player,
                PlayerAction.ConfirmPosition,
                ConfirmPosition);
            _inputService.UnbindActionPerformed(InputActionMap.Player, PlayerAction.CancelPosition,
                CancelPosition);
            _inputService.UnbindActionPerformed(InputActionMap.Player, PlayerAction.MarkPosition,
                MarkPosition);

            IsMounted = false;
        }

        public override void MountDecider()
        {
            // The IsMounted guards in both methods make repeated calls no-ops, so handlers are
            // never bound twice and markers are never taken or released twice.
            if (IsMounted) return;

            _inputService.BindActionPerformed(InputActionMap.Player,
                PlayerAction.SelectPosition,
                SelectPosition);
            _inputService.BindActionPerformed(InputActionMap.Player,
                PlayerAction.ConfirmPosition,
                ConfirmPosition);
            _inputService.BindActionPerformed(InputActionMap.Player,
                PlayerAction.CancelPosition,
                CancelPosition);
            _inputService.BindActionPerformed(InputActionMap.Player,
                PlayerAction.MarkPosition,
                MarkPosition);

            // The locked marker is taken but stays hidden until a position is selected.
            _playerLockedDecisionMarker = _markerManager.GetMarkerInstance();
            _playerDecisionMarker = _markerManager.GetMarkerInstance();
            _playerDecisionMarker.Toggle(true);
            
            IsMounted = true;
        }

        private void CancelPosition(InputAction.CallbackContext input)
        {
            _decisionResultCode = BattleActionDecisionResultCode.CancelDecision;
            _waitForEnterTokenSource?.Cancel();
        }

        private void ConfirmPosition(InputAction.CallbackContext input)
        {
            _decisionResultCode = BattleActionDecisionResultCode.Decided;
            _waitForEnterTokenSource?.Cancel();
        }


        /// <summary>
        /// Casts a ray along the camera's forward axis with no distance limit. On a miss, the
        /// marker and the last viewed position stay as they were.
        /// </summary>
        private void MarkPosition(InputAction.CallbackContext input)
        {
            Vector3 origin =
                _cameraStateMachine.Camera.transform.position;

            Vector3 direction =
                _cameraStateMachine.Camera.transform.forward;

            bool hits = Physics.Raycast(
                origin,
                direction,
                out var hit,
                Mathf.Infinity,
                _navMeshMask);

            if (!hits)
                return;

            _playerDecisionMarker.MoveMarker(hit.point);
            _lastViewedPosition = hit.point;
        }

        /// <summary>
        /// Locks in the last marked point, which is the zero vector if nothing was marked yet. It
        /// shows that point with the locked marker and ends the current wait.
        /// </summary>
        private void SelectPosition(InputAction.CallbackContext input)
        {
            _targetPosition = _lastViewedPosition;
            _playerLockedDecisionMarker.MoveMarker(_targetPosition);
            _playerLockedDecisionMarker.Toggle(true);
            _waitForEnterTokenSource?.Cancel();
        }
    }
}
