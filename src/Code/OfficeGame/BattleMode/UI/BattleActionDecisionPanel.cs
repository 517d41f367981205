/*
 * Asks for a battle action type through buttons. SetEntityInfo replaces the buttons with one per
 * given type, named after that type, and a click records the type. Open and Close only show or
 * hide the panel and finish at once. GetDecision checks every Update until a click is recorded and
 * returns that type.
 */
using System.Collections.Generic;
using System.Threading;
using Code.OfficeGame.BattleMode.Actions;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Code.OfficeGame.BattleMode.UI
{
    public class BattleActionDecisionPanel : MonoBehaviour
    {
        private readonly List<Button> _buttons = new();
        private BattleActionType? _clickedActionType;

        public void SetEntityInfo(BattleActionType[] battleActionTypes)
        {
            foreach (var button in _buttons)
                Destroy(button.gameObject);
            _buttons.Clear();

            foreach (var battleActionType in battleActionTypes)
            {
                var button = new GameObject(battleActionType.ToString()).AddComponent<Button>();
                button.transform.parent = transform;
                // Each iteration has its own battleActionType, so every button records its own
                // type.
                button.onClick.AddListener(() => _clickedActionType = battleActionType);
                _buttons.Add(button);
            }
        }

        public UniTask Open(CancellationToken ctx)
        {
            gameObject.SetActive(true);
            return UniTask.CompletedTask;
        }

        public UniTask Close(CancellationToken ctx)
        {
            gameObject.SetActive(false);
            return UniTask.CompletedTask;
        }

        public async UniTask<BattleActionType> GetDecision(CancellationToken ctx)
        {
            // Discards any click made before this call; cancelling ctx ends the wait with
            // OperationCanceledException.
            _clickedActionType = null;
            while (_clickedActionType == null)
                await UniTask.Yield(PlayerLoopTiming.Update, ctx);
            return _clickedActionType.Value;
        }
    }
}
