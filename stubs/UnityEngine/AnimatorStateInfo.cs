// Stand-in for UnityEngine.AnimatorStateInfo: the state a layer plays and how far.
namespace UnityEngine
{
    public readonly struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash, float normalizedTime)
        {
            fullPathHash = hash;
            shortNameHash = hash;
            this.normalizedTime = normalizedTime;
        }

        public int fullPathHash { get; }
        public int shortNameHash { get; }
        public float normalizedTime { get; }
    }
}
