/*
 * Runs a battle on a fixed clock of 60 ticks per second. Every entity first picks an action, then
 * frames are simulated until at least one entity's action reports it has finished, and only those
 * entities choose again; this repeats until the token is cancelled. While the player is choosing,
 * a preview replays the candidate action over its frame count and rewinds entity and action state
 * from snapshots after each pass. State is shared through two dictionaries keyed by EntityId,
 * holding each entity's decision and action data, and an entity is ticked only while it has both
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Code.Game.Entities;
using Code.Game.OfficeGame.BattleMode;
using Code.Infrastructure.Camera;
using Code.OfficeGame.BattleMode.Actions;
using Code.OfficeGame.BattleMode.Actions.Deciders;
using Code.OfficeGame.BattleMode.UI;
using Cysharp.Threading.Tasks;
using R3;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Timeline
{
    public class BattleTimeline
    {
        /// <summary>
        /// At 60 ticks per second, TickDelta is about 0.0167 s, the fixed step given to every
        /// action Tick, animator update and physics step.
        /// </summary>
        public const int TicksPerSecond = 60;
        public const float TickDelta = 1f / TicksPerSecond;

        /// <summary>
        /// Only PlayTimelineUntilPause advances this counter, so preview ticks leave it unchanged.
        /// </summary>
        public ReadOnlyReactiveProperty<int> CurrentBattleFrame => _currentBattleFrame;

        private readonly ReactiveProperty<int> _currentBattleFrame = new(0);
        private readonly BattleTimelinePanel _timelinePanel;

        /// <summary>
        /// Written by DecideActions and ForceDecideAction, and also provisionally while a decision
        /// is being previewed.
        /// </summary>
        private Dictionary<EntityId, BattleActionDecisionResult> _actionDecisionResults = new();
        /// <summary>
        /// Paired with the decisions above; removing either entry stops the entity from being
        /// ticked.
        /// </summary>
        private Dictionary<EntityId, BattleActionData> _battleActionDatas = new();

        private List<EntityProperties> _entities;
        private DisposableBag _battleSubscriptions;
        private Dictionary<BattleActionType, BattleAction> _battleActions;
        private Dictionary<DeciderType, BattleActionDecider> _battleActionDeciders;
        private BattleActionDecisionPanel _battleActionDecisionPanel;
        private CameraStateMachine _cameraStateMachine;

        public BattleTimeline(
            BattleTimelinePanel timelinePanel,
            IEnumerable<BattleAction> battleActions,
            IEnumerable<BattleActionDecider> battleActionDeciders,
            BattleActionDecisionPanel battleActionDecisionPanel,
            CameraStateMachine cameraStateMachine)
        {
            _cameraStateMachine = cameraStateMachine;
            _battleActionDecisionPanel = battleActionDecisionPanel;
            _timelinePanel = timelinePanel;

            _battleActions = new Dictionary<BattleActionType, BattleAction>();

            // Each action gets a reference back to this timeline before it is registered; Add
            // throws if two actions share an ActionType.
            foreach (var battleAction in battleActions)
            {
                battleAction.SetBattleTimeline(this);
                _battleActions.Add(battleAction.ActionType, battleAction);
            }

            // ToDictionary throws on a duplicate DeciderType.
            _battleActionDeciders = battleActionDeciders.ToDictionary(x => x.DeciderType);
        }

        /// <summary>
        /// Resets the frame counter, binds the timeline panel to it and lets every entity choose.
        /// It then alternates between playing frames and deciding again for the entities whose
        /// actions finished. The subscription bag is disposed in finally, so cancellation or an
        /// exception still unbinds the panel.
        /// </summary>
        public async UniTask RunBattleLoopAsync(List<EntityProperties> entities, CancellationToken ctx)
        {
            _entities = entities;

            _currentBattleFrame.Value = 0;
            _battleSubscriptions = new DisposableBag();

            try
            {
                _currentBattleFrame.Subscribe(_timelinePanel.OnFrameTick)
                    .AddTo(ref _battleSubscriptions);

                await DecideActions(_entities, ctx);
                
                while (!ctx.IsCancellationRequested)
                {
                    var entitiesNeedOrders = await PlayTimelineUntilPause(ctx);
                    await DecideActions(entitiesNeedOrders, ctx);
                }
            }
            finally
            {
                _battleSubscriptions.Dispose();
            }
        }

        /// <summary>
        /// Accumulates unscaled real time, so Time.timeScale does not change the pace, and runs as
        /// many fixed ticks as fit. For example, 0.04 s since the last update runs two ticks
        /// (0.0333 s) and carries 0.0067 s into the next update. It returns at the first tick that
        /// yields a ready entity; leftover time is dropped because the accumulator is local.
        /// </summary>
        private async UniTask<List<EntityProperties>> PlayTimelineUntilPause(CancellationToken ctx)
        {
            float accumulator = 0f;
            var readyEntities = new List<EntityProperties>();
            
            while (readyEntities.Count == 0 && !ctx.IsCancellationRequested)
            {
                await UniTask.Yield(PlayerLoopTiming.Update, ctx);
                accumulator += Time.unscaledDeltaTime;

                while (accumulator >= TickDelta)
                {
                    accumulator -= TickDelta;
                    // The counter is raised before simulating, so the first tick after a reset is
                    // frame 1.
                    _currentBattleFrame.Value += 1;

                    SimulateSingleFrame(readyEntities, _entities);

                    if (readyEntities.Count > 0)
                        return readyEntities;
                }
            }

            return readyEntities;
        }

        /// <summary>
        /// Until cancelled, snapshots the decision, action data and entity state of each entity
        /// that has both entries, plays the given frames, then rewinds them, so the same window
        /// replays again and again. A frameCount of zero or less still plays one frame.
        /// </summary>
        public async UniTask PreviewBattleLoopAsync(int frameCount, List<EntityProperties> entities, CancellationToken ctx)
        {
            while (!ctx.IsCancellationRequested)
            {
                var actionDataSnapshots = new Dictionary<EntityId, BattleActionData>();
                var resultsSnapshots = new Dictionary<EntityId, BattleActionDecisionResult>();
                var entitySnapshots = new Dictionary<EntityId, EntitySnapshot>();

                foreach (var entity in entities)
                {
                    EntityId entityId = entity.GetEntityId();
                    if (!_actionDecisionResults.TryGetValue(entityId, out var actionDecisionResult) ||
                        !_battleActionDatas.TryGetValue(entityId, out var battleActionData)
                       )
                        continue;
                    
                    resultsSnapshots[entityId] = actionDecisionResult.GetSnapshot();
                    actionDataSnapshots[entityId] = battleActionData.GetSnapshot();
                    entitySnapshots[entityId] = entity.GetSnapshot();
                }

                // The restore runs in finally, so cancelling a pass midway still puts every
                // snapshotted entity back.
                try
                {
                    await PlayTimelineForCertainFrames(Math.Max(frameCount, 1), ctx).AttachExternalCancellation(ctx);
                }
                finally
                {
                    foreach (var entity in entities)
                    {
                        EntityId entityId = entity.GetEntityId();
                        if (!resultsSnapshots.TryGetValue(entityId, out var actionDecisionResult) ||
                            !actionDataSnapshots.TryGetValue(entityId, out var battleActionData)
                           )
                            continue;
                        
                        bool actionChanged = false;

                        // TryAdd reinserts the snapshot when the entry was removed during the
                        // pass, as happens when the entity's action finished inside the preview.
                        if (!_actionDecisionResults.TryAdd(entityId, actionDecisionResult))
                        {
                            // If the stored decision compares unequal to its snapshot, both
                            // snapshot objects replace the stored ones; otherwise the stored
                            // objects copy the snapshot state back in place.
                            actionChanged = (actionDecisionResult != _actionDecisionResults[entityId]);
                            if (actionChanged)
                                _actionDecisionResults[entityId] = actionDecisionResult;
                            else
                                _actionDecisionResults[entityId]?.RestoreSnapshot(actionDecisionResult);
                        }

                        if (!_battleActionDatas.TryAdd(entityId, battleActionData))
                        {
                            if (actionChanged)
                                _battleActionDatas[entityId] = battleActionData;
                            else
                                _battleActionDatas[entityId]?.RestoreSnapshot(battleActionData);
                        }

                        // Entity state is restored whichever branch handled the action entries.
                        entity.RestoreSnapshot(entitySnapshots[entityId]);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same fixed-step accumulator as PlayTimelineUntilPause, but counts down a frame
        /// budget instead of stopping when an entity is ready, and leaves the battle frame counter
        /// untouched.
        /// </summary>
        private async UniTask PlayTimelineForCertainFrames(int frameCount, CancellationToken ctx)
        {
            float accumulator = 0f;
            var readyEntities = new List<EntityProperties>();
            
            while (frameCount > 0 && !ctx.IsCancellationRequested)
            {
                await UniTask.Yield(PlayerLoopTiming.Update, ctx);
                accumulator += Time.unscaledDeltaTime;

                while (accumulator >= TickDelta)
                {
                    accumulator -= TickDelta;
                    frameCount--;

                    SimulateSingleFrame(readyEntities, _entities);
                    // Entities whose action finished lose both entries, so they stop ticking for
                    // the rest of the pass; the preview's finally block puts them back.
                    if (readyEntities.Count > 0)
                    {
                        foreach (var entity in readyEntities)
                        {
                            EntityId entityId = entity.GetEntityId();
                            _battleActionDatas.Remove(entityId);
                            _actionDecisionResults.Remove(entityId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ticks every entity's action once and then steps physics once for all of them, so this
        /// frame's movement is resolved in a single physics step.
        /// </summary>
        private void SimulateSingleFrame(List<EntityProperties> outReadyEntities, List<EntityProperties> inEntities)
        {
            void UpdateEntity(EntityProperties entity)
            {
                EntityId entityId = entity.GetEntityId();
                // Entities without both entries, such as those waiting for a decision, are
                // skipped, and their animator is not advanced either.
                if (!_actionDecisionResults.TryGetValue(entityId, out var actionDecisionResult) ||
                    !_battleActionDatas.TryGetValue(entityId, out var battleActionData)
                   )
                    return;
                
                // The action is looked up by the decision's ActionType, and an unregistered type
                // throws KeyNotFoundException; true means the entity needs new orders.
                bool ready = _battleActions[actionDecisionResult.ActionType]
                    .Tick(TickDelta, entity, actionDecisionResult, battleActionData);

                // The animator is advanced by the same fixed step as the simulation.
                entity.animator.Update(TickDelta);

                if (ready)
                {
                    outReadyEntities.Add(entity);
                }
            }

            foreach (var entity in inEntities)
            {
                UpdateEntity(entity);
            }

            // SyncTransforms applies pending transform changes to the physics scene straight after
            // the step.
            Physics.Simulate(TickDelta);
            Physics.SyncTransforms();
        }

        /// <summary>
        /// Entities are decided one at a time, each awaiting the player's full decision before the
        /// next begins; the final result overwrites both entries.
        /// </summary>
        private async UniTask DecideActions(List<EntityProperties> entities, CancellationToken ctx)
        {
            foreach (var entity in entities)
            {
                Debug.Log("Deciding action for " + entity.name);
                
                EntityId entityId = entity.GetEntityId();

                var (decisionResult, battleActionData) = await DecideAction(ctx, entity);

                _actionDecisionResults[entityId] = decisionResult;
                _battleActionDatas[entityId] = battleActionData;
            }
        }

        /// <summary>
        /// The player chooses an action type in the panel, then refines it with that type's decider
        /// while a preview plays each provisional choice. Entries that existed before the decision
        /// are snapshotted first and put back at the end, so provisional writes made for previews
        /// are rolled back before the caller stores the returned pair.
        /// </summary>
        private async UniTask<(BattleActionDecisionResult, BattleActionData)> DecideAction(CancellationToken ctx,
            EntityProperties entity)
        {
            _battleActionDecisionPanel.SetEntityInfo(entity.battleActionTypes);
            
            var decidedActionType = BattleActionType.None;
            BattleActionDecisionResult decisionResult = null;
            BattleActionData actionData = null;

            EntityId entityId = entity.GetEntityId();
            
            BattleActionData entityActionDataSnapshot = null;
            BattleActionDecisionResult entityResultSnapshot = null;
            
            if (_battleActionDatas.TryGetValue(entityId, out var battleActionData))
                entityActionDataSnapshot = battleActionData.GetSnapshot();
            
            if (_actionDecisionResults.TryGetValue(entityId, out var actionDecisionResult))
            {
                entityResultSnapshot = actionDecisionResult.GetSnapshot();
            }
            while (decidedActionType == BattleActionType.None || ctx.IsCancellationRequested)
            {
                // The cast requires the camera to be in its battle mode state; the cursor stays
                // confined and battleDeciding is set while the panel is open.
                Cursor.lockState = CursorLockMode.Confined;
                ((CameraBattleModeState)_cameraStateMachine.CurrentBaseState).battleDeciding = true;
                await _battleActionDecisionPanel.Open(ctx);
                decidedActionType = await _battleActionDecisionPanel.GetDecision(ctx);

                // None means no choice was made, so the panel opens again.
                if (decidedActionType == BattleActionType.None)
                    continue;

                // The decider is picked by the action's DeciderType, so several action types can
                // share one decider.
                var deciderType = _battleActions[decidedActionType].DeciderType;
                _battleActionDeciders[deciderType].MountDecider();
                // A linked source is created up front so the first inner iteration has one to
                // cancel before any preview exists.
                var previewCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(ctx);
                while (!ctx.IsCancellationRequested)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    ((CameraBattleModeState)_cameraStateMachine.CurrentBaseState).battleDeciding = false;
                    await _battleActionDecisionPanel.Close(ctx);
                    // Each decider result is stamped with the chosen action type and turned into
                    // fresh action data, and any running preview is cancelled so it rewinds before
                    // the next one starts.
                    decisionResult = await _battleActionDeciders[deciderType].GetDecision();
                    decisionResult.ActionType = decidedActionType;
                    actionData = _battleActions[decidedActionType].MountAndGetFrames(entity, decisionResult);
                    previewCancellationTokenSource.Cancel();
                    previewCancellationTokenSource.Dispose();
                    // Deciding marks a provisional choice: it is stored so the preview ticks it,
                    // and a new preview runs over its TotalFrames. Any other code ends the inner
                    // loop, and CancelDecision also sends the player back to the panel.
                    if (decisionResult.ResultCode == BattleActionDecisionResultCode.Deciding)
                    {
                        _actionDecisionResults[entityId] = decisionResult;
                        _battleActionDatas[entityId] = actionData;
                        previewCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(ctx);
                        PreviewBattleLoopAsync(actionData.TotalFrames, _entities, previewCancellationTokenSource.Token).Forget();
                    }
                    else
                    {
                        if (decisionResult.ResultCode == BattleActionDecisionResultCode.CancelDecision)
                            decidedActionType = BattleActionType.None;
                        break;
                    }
                }

                // Pairs with the MountDecider call above for each chosen action type.
                _battleActionDeciders[deciderType].UnmountDecider();
            }

            // The pre-decision entries are reinserted or restored in place; entities with no
            // earlier entries keep the last provisional ones until DecideActions overwrites them.
            if (entityResultSnapshot != null && !_actionDecisionResults.TryAdd(entityId, entityResultSnapshot))
                _actionDecisionResults[entityId]?.RestoreSnapshot(entityResultSnapshot);
            
            if (entityActionDataSnapshot != null && !_battleActionDatas.TryAdd(entityId, entityActionDataSnapshot))
                _battleActionDatas[entityId]?.RestoreSnapshot(entityActionDataSnapshot);
                
            // If no decision was produced, this throws rather than returning nulls.
            if (decisionResult == null || actionData == null)
                throw new ArgumentNullException(nameof(decisionResult));
            
            return (decisionResult, actionData);
        }

        /// <summary>
        /// Overwrites both entries for the entity, replacing whatever it was running; the entity's
        /// next tick uses the new pair.
        /// </summary>
        public void ForceDecideAction(EntityId entityId, BattleActionData forcedBattleActionData,
            BattleActionDecisionResult forcedBattleActionDataResult)
        {
            _battleActionDatas[entityId] = forcedBattleActionData;
            _actionDecisionResults[entityId] = forcedBattleActionDataResult;
            
            Debug.Log($"Задано действие {forcedBattleActionDataResult.ActionType} для {entityId}");
        }
    }
}
