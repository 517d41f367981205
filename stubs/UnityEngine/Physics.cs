// Stand-in for UnityEngine.Physics: ray and box queries on the enabled BoxColliders of active GameObjects, boxes taken axis-aligned and scaled; nothing to simulate, as there are no rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
            int layerMask)
        {
            direction /= direction.magnitude;
            var nearest = maxDistance;
            Collider hitCollider = null;
            foreach (var (collider, min, max) in Boxes(layerMask))
            {
                // near starts at zero, so a ray whose origin lies inside a box hits it at the
                // origin, whereas Unity ignores colliders that contain the ray's origin.
                float near = 0f, far = nearest;
                for (var axis = 0; axis < 3 && near <= far; axis++)
                {
                    if (Math.Abs(direction[axis]) < 1e-8f)
                    {
                        if (origin[axis] < min[axis] || origin[axis] > max[axis])
                            far = -1f;
                        continue;
                    }
                    var t1 = (min[axis] - origin[axis]) / direction[axis];
                    var t2 = (max[axis] - origin[axis]) / direction[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far) continue;
                nearest = near;
                hitCollider = collider;
            }
            hitInfo = hitCollider == null ? default : new RaycastHit { point = origin + direction * nearest, collider = hitCollider };
            return hitCollider != null;
        }

        /// <summary>
        /// orientation and queryTriggerInteraction are ignored, so the query box stays
        /// axis-aligned, while Unity turns it by orientation.
        /// </summary>
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results,
            Quaternion orientation, int mask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var count = 0;
            foreach (var (collider, min, max) in Boxes(mask))
            {
                if (count == results.Length) break;
                var overlaps = true;
                for (var axis = 0; axis < 3; axis++)
                    overlaps &= min[axis] <= center[axis] + halfExtents[axis] && max[axis] >= center[axis] - halfExtents[axis];
                if (overlaps)
                    results[count++] = collider;
            }
            return count;
        }

        public static void Simulate(float step)
        {
        }

        public static void SyncTransforms()
        {
        }

        private static IEnumerable<(Collider, Vector3, Vector3)> Boxes(int layerMask) =>
            GameObject.All
                .Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.Components.OfType<BoxCollider>())
                .Where(box => box.enabled)
                .Select(box =>
                {
                    var center = box.transform.TransformPoint(box.center);
                    var scaled = Vector3.Scale(box.size * 0.5f, box.transform.lossyScale);
                    var half = new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z));
                    return ((Collider)box, center - half, center + half);
                });
    }
}
