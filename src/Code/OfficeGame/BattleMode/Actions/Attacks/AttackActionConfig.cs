/*
 * Asset with an attack's extra tuning on top of the shared action settings: its hitbox frame
 * window, striking body part, StuggerFrames and damage.
 */
using Code.Infrastructure.Generators;
using Code.OfficeGame.BattleMode.HitBoxes;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions.Attacks
{
    [CreateAssetMenu(fileName = "AttackActionConfig",
        menuName = "Configs/AttackAction")]
    public class AttackActionConfig : BattleActionParameters
    {
        public int HitboxStartFrame;
        public int HitboxEndFrame;

        public HitBoxPartType AttackingBodyPart;
        public int StuggerFrames;
        public int Damage;
    }
}
