/*
 * Checks overlaps for an entity's hit box parts, using the box colliders only as shapes. Awake
 * maps each part type to its collider and disables them all. Each check then runs a box overlap
 * query on the HitBox layer and reports every overlapping collider under a different root object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.HitBoxes
{
    public class EntityHitBoxes : MonoBehaviour
    {
        [SerializeField] private List<HitBoxPart> bodyParts;

        private Dictionary<HitBoxPartType, BoxCollider> _bodyParts;

        private readonly Collider[] _hitResults = new Collider[8];
        private LayerMask _hitBoxLayerMask;
        private void Awake()
        {
            // ToDictionary throws if two parts share a PartType.
            _bodyParts = bodyParts.ToDictionary(x => x.PartType, x => x.Collider);
            foreach (var bodyPart in _bodyParts.Values)
            {
                bodyPart.enabled = false;
            }
            _hitBoxLayerMask = LayerMask.GetMask("HitBox");
        }

        public void CheckHitsForCurrentFrame(System.Action<Collider> onNewTargetHit, HitBoxPartType hitBoxPartType)
        {
            // A part type missing from bodyParts throws KeyNotFoundException.
            var collider = _bodyParts[hitBoxPartType];
            var localTransform = collider.transform;
            Vector3 center = localTransform.TransformPoint(collider.center); // ← используем transform триггера
            Vector3 halfExtents = Vector3.Scale(collider.size * 0.5f, localTransform.lossyScale); // ← учитываем scale
            
            // Results go into the fixed buffer of eight, so at most eight overlaps are reported
            // per call; trigger colliders are included.
            var hitCount = Physics.OverlapBoxNonAlloc(
                center,
                halfExtents,
                _hitResults,
                localTransform.rotation,
                _hitBoxLayerMask,
                QueryTriggerInteraction.Collide
            );

            for (var i = 0; i < hitCount; i++)
            {
                var hit = _hitResults[i];
                Debug.Log($"Попадание по {hit.name}");
                if (hit.transform.root == transform.root) continue;
                // The callback runs for every overlap on every call, with no memory of earlier
                // hits.
                onNewTargetHit?.Invoke(hit);
            }
        }
    }
}
