// Stand-in for UnityEngine.AnimatorControllerParameter: one parameter of an animator, with its value.
namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        internal float Value;

        internal AnimatorControllerParameter(int nameHash, AnimatorControllerParameterType type)
        {
            this.nameHash = nameHash;
            this.type = type;
        }

        public int nameHash { get; }
        public AnimatorControllerParameterType type { get; }
    }
}
