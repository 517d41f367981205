// Stand-in for UnityEngine.Collider: a shape that Physics queries find.
namespace UnityEngine
{
    public class Collider : Behaviour
    {
    }
}
