/*
 * Asset with an action's shared settings: its type, animation clip and length in frames. StateHash
 * hashes the clip name on every read.
 */
using Code.Infrastructure.Generators;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Actions
{
    [Config("Configs/BattleAction", true, false)]
    [CreateAssetMenu(fileName = "BattleActionConfig",
        menuName = "Configs/BattleAction")]
    public class BattleActionParameters : ScriptableObject
    {
        public BattleActionType ActionType;
        public AnimationClip AnimationClip;
        public int TotalFrames;
        public int StateHash => Animator.StringToHash(AnimationClip.name);
    }
}
