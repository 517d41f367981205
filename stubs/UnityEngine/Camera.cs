// Stand-in for UnityEngine.Camera: what the player looks through; only its transform is read.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
