/*
 * Asset holding a reference to the PlayerDecisionMarker prefab, created from the
 * Configs/PlayerDecisionMarker menu entry.
 */
using Code.Infrastructure.Generators;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions.Player
{
    [Config("Configs/PlayerDecisionMarker", false, false)]
    [CreateAssetMenu(fileName = "PlayerDecisionMarkerConfig",
        menuName = "Configs/PlayerDecisionMarker")]
    public class PlayerDecisionMarkerConfig : ScriptableObject
    {
        public PlayerDecisionMarker PlayerDecisionMarkerPrefab;
    }
}
