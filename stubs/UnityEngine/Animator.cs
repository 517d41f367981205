// Stand-in for UnityEngine.Animator: one layer playing one state, whose normalized time moves on by dt × speed on Update (clips of one second), and parameters that exist from their first Set….
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly List<AnimatorControllerParameter> _parameters = new();
        private int _stateHash;
        private float _normalizedTime;
        private float _layerWeight = 1f;

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public int layerCount => 1;
        public int parameterCount => _parameters.Count;

        public static int StringToHash(string name)
        {
            var hash = 2166136261u;
            foreach (var character in name)
                hash = (hash ^ character) * 16777619u;
            return (int)hash;
        }

        /// <summary>
        /// Takes effect at once and ignores layer here; Unity applies Play at the next update.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            _stateHash = stateNameHash;
            _normalizedTime = normalizedTime;
        }

        public void Update(float deltaTime) => _normalizedTime += deltaTime * speed;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new(_stateHash, _normalizedTime);

        public float GetLayerWeight(int layerIndex) => _layerWeight;
        /// <summary>
        /// One weight serves every layer index here; Unity keeps the base layer's weight at 1.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) => _layerWeight = weight;

        public AnimatorControllerParameter GetParameter(int index) => _parameters[index];
        public bool IsParameterControlledByCurve(int id) => false;

        public float GetFloat(int id) => Find(id)?.Value ?? 0f;
        public int GetInteger(int id) => (int)GetFloat(id);
        public bool GetBool(int id) => GetFloat(id) != 0f;

        public void SetFloat(int id, float value) => Set(id, AnimatorControllerParameterType.Float, value);
        public void SetInteger(int id, int value) => Set(id, AnimatorControllerParameterType.Int, value);
        public void SetBool(int id, bool value) => Set(id, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        /// <summary>
        /// Stays set until ResetTrigger here; in Unity, a transition that uses the trigger clears
        /// it.
        /// </summary>
        public void SetTrigger(int id) => Set(id, AnimatorControllerParameterType.Trigger, 1f);
        public void ResetTrigger(int id) => Set(id, AnimatorControllerParameterType.Trigger, 0f);

        private AnimatorControllerParameter Find(int id) => _parameters.Find(p => p.nameHash == id);

        private void Set(int id, AnimatorControllerParameterType type, float value)
        {
            var parameter = Find(id);
            if (parameter == null)
                _parameters.Add(parameter = new AnimatorControllerParameter(id, type));
            parameter.Value = value;
        }
    }
}
