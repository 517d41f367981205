/*
 * Holds a fixed camera and the last state given to EnterState, which stores it without calling
 * anything on it.
 */
namespace Code.Infrastructure.Camera
{
    public class CameraStateMachine
    {
        public CameraStateMachine(UnityEngine.Camera camera) => Camera = camera;

        public UnityEngine.Camera Camera { get; }
        public CameraState CurrentBaseState { get; private set; }

        public void EnterState(CameraState state) => CurrentBaseState = state;
    }
}
