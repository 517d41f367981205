/*
 * Creates player decision markers from the configured prefab, each hidden and kept across scene
 * loads, and destroys the marker's whole GameObject on release.
 */
using Code.OfficeGame.BattleMode.Actions.Player;
using Code.Infrastructure.Generators;
using Code.Infrastructure.Utils;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Marker
{
    public class MarkerManager
    {
        public MarkerManager(SingleConfig<PlayerDecisionMarkerConfig> config)
        {
            _playerDecisionMarkerConfig = config.Config;
        }

        private PlayerDecisionMarkerConfig _playerDecisionMarkerConfig;

        public PlayerDecisionMarker GetMarkerInstance()
        {
            var marker = Object.Instantiate(_playerDecisionMarkerConfig.PlayerDecisionMarkerPrefab);
            marker.Toggle(false);
            // Because it survives scene loads, a marker stays alive until ReleaseMarkerInstance
            // destroys it.
            Object.DontDestroyOnLoad(marker);
            return marker;
        }

        public void ReleaseMarkerInstance(PlayerDecisionMarker marker) => Object.Destroy(marker.gameObject);
    }
}
