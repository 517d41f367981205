/*
 * Action names; InputService creates one input action for each member, named after it.
 */
namespace Code.Infrastructure.Input
{
    public enum PlayerAction
    {
        SelectPosition,
        ConfirmPosition,
        CancelPosition,
        MarkPosition
    }
}
