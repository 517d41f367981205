// Stand-in for UniTask's PlayerLoopTiming: the point of the frame to resume at.
namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        /// <summary>
        /// Only Update exists here; UniTask defines many timings.
        /// </summary>
        Update
    }
}
