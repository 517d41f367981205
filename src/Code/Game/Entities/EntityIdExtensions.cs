/*
 * Gives a component its GameObject's instance ID as an EntityId, which sibling components share.
 */
using UnityEngine;

namespace Code.Game.Entities
{
    public static class EntityIdExtensions
    {
        public static EntityId GetEntityId(this Component entity) => new(entity.gameObject.GetInstanceID());
    }
}
