/*
 * Three outcomes of a decision: still deciding, decided, or cancelled.
 */
namespace Code.OfficeGame.BattleMode.Actions
{
    public enum BattleActionDecisionResultCode
    {
        Deciding,
        Decided,
        CancelDecision
    }
}
