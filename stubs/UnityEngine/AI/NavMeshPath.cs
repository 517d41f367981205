// Stand-in for UnityEngine.AI.NavMeshPath: the corners of a calculated path.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        /// <summary>
        /// Returns the stored array here; Unity's getter allocates a new one on each read.
        /// </summary>
        public Vector3[] corners { get; internal set; }
    }
}
