// Stand-in for UnityEngine.Cursor: the lock state of the mouse cursor.
namespace UnityEngine
{
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }
}
