/*
 * Soul is an abstract configuration asset type; PlayerSoul is its concrete form, creatable from
 * the asset menu.
 */
using Code.Game.OfficeGame;
using Code.Infrastructure.Generators;
using UnityEngine;

namespace Code.OfficeGame.BattleMode.Souls
{
    [CreateAssetMenu(fileName = "Soul", menuName = "Configs/Soul")]
    public class PlayerSoul : Soul
    {
    }

    [Config("Configs/Soul", true, false)]
    public abstract class Soul : ScriptableObject
    {
    }
}
