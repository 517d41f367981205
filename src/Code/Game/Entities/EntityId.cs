/*
 * Wraps an int as a value-type identity that is equal and hashes by that int and prints as, for
 * example, "Entity#5".
 */
using System;

namespace Code.Game.Entities
{
    public readonly struct EntityId : IEquatable<EntityId>
    {
        private readonly int _value;

        public EntityId(int value) => _value = value;

        public bool Equals(EntityId other) => _value == other._value;
        public override bool Equals(object obj) => obj is EntityId other && Equals(other);
        public override int GetHashCode() => _value;
        public override string ToString() => $"Entity#{_value}";
    }
}
