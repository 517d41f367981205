// Stand-in for UnityEngine.AI.NavMesh: an open floor, where the path between two points is the straight line.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
