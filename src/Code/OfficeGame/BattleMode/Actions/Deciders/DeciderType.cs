/*
 * Two decider kinds, AsIs and Position; AsIs is the default.
 */
namespace Code.OfficeGame.BattleMode.Actions.Deciders
{
    public enum DeciderType
    {
        AsIs,
        Position
    }
}
