/*
 * Keys of InputService's action maps; one map is built per member.
 */
namespace Code.Infrastructure.Input
{
    public enum InputActionMap
    {
        Player
    }
}
