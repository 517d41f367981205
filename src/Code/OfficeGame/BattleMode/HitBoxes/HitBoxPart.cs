/*
 * A serializable pair: a box collider and the hitbox part it covers.
 */
using System;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.HitBoxes
{
    [Serializable]
    public class HitBoxPart
    {
        public HitBoxPartType PartType;
        public BoxCollider Collider;
    }
}
