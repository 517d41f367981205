using UnityEngine;
namespace Code.OfficeGame.BattleMode.Actions
{
    /// <summary>
    /// Captures an Animator's current layer states, parameters, speed and local transform, so they
    /// can be reapplied to the same animator or another one.
    /// </summary>
    public struct AnimatorSnapshot
    {
        public struct LayerStateSnapshot
        {
            public int FullPathHash;
            public float NormalizedTime;
            public float LayerWeight;
        }
        public struct ParameterSnapshot
        {
            public int NameHash;
            public AnimatorControllerParameterType Type;

            public float FloatValue;
            public int IntValue;
            public bool BoolValue;
        }

        /// <summary>
        /// The struct holds arrays, so a plain copy shares them with the original. Use Clone for a
        /// separate copy.
        /// </summary>
        public static AnimatorSnapshot GetSnapshot(Animator animator)
        {
            var snapshot = new AnimatorSnapshot();
            snapshot.CaptureFrom(animator);
            return snapshot;
        }

        private LayerStateSnapshot[] _layers;
        private ParameterSnapshot[] _parameters;
        private Vector3 _localPosition;
        private Quaternion _localRotation;
        private float _speed;

        public void CaptureFrom(Animator animator)
        {
            // A null or destroyed animator leaves the snapshot unchanged.
            if (!animator) return;

            var t = animator.transform;

            _localPosition = t.localPosition;
            _localRotation = t.localRotation;

            _speed = animator.speed;

            int layerCount = animator.layerCount;

            // The arrays are reused when the size matches. A copied struct therefore sees the new
            // values after a capture into either copy.
            if (_layers == null || _layers.Length != layerCount)
            {
                _layers = new LayerStateSnapshot[layerCount];
            }

            for (int layer = 0; layer < layerCount; layer++)
            {
                // Only the current state is stored; a transition in progress is not captured.
                var state =
                    animator.GetCurrentAnimatorStateInfo(layer);

                _layers[layer] = new LayerStateSnapshot
                {
                    FullPathHash =
                        state.fullPathHash,

                    NormalizedTime =
                        state.normalizedTime,

                    LayerWeight =
                        animator.GetLayerWeight(layer)
                };
            }

            int parameterCount = animator.parameterCount;

            if (_parameters == null || _parameters.Length != parameterCount)
            {
                _parameters = new ParameterSnapshot[parameterCount];
            }

            for (int i = 0; i < parameterCount; i++)
            {
                var parameter = animator.GetParameter(i);

                var snapshot = new ParameterSnapshot
                {
                    NameHash = parameter.nameHash,
                    Type = parameter.type
                };

                switch (parameter.type)
                {
                    case AnimatorControllerParameterType.Float:
                        snapshot.FloatValue =
                            animator.GetFloat(parameter.nameHash);
                        break;

                    case AnimatorControllerParameterType.Int:
                        snapshot.IntValue =
                            animator.GetInteger(parameter.nameHash);
                        break;

                    case AnimatorControllerParameterType.Bool:
                    // A trigger reads as true while it is set and not yet consumed.
                    case AnimatorControllerParameterType.Trigger:
                        snapshot.BoolValue =
                            animator.GetBool(parameter.nameHash);
                        break;
                }

                _parameters[i] = snapshot;
            }
        }

        public void RestoreTo(Animator targetAnimator)
        {
            // Does nothing if nothing has been captured yet.
            if (!targetAnimator || _layers == null)
                return;

            // Root motion is off during the restore, so the Update(0) below cannot move the
            // transform. The original setting is put back at the end.
            bool usesRootMotion =
                targetAnimator.applyRootMotion;
            targetAnimator.applyRootMotion = false;

            targetAnimator.speed = _speed;

            if (_parameters != null)
            {
                for (int i = 0; i < _parameters.Length; i++)
                {
                    var parameter = _parameters[i];

                    // Unity does not allow setting parameters that an animation curve drives, so
                    // they are skipped.
                    if (targetAnimator.IsParameterControlledByCurve(
                            parameter.NameHash))
                    {
                        continue;
                    }

                    switch (parameter.Type)
                    {
                        case AnimatorControllerParameterType.Float:
                            targetAnimator.SetFloat(
                                parameter.NameHash,
                                parameter.FloatValue);
                            break;

                        case AnimatorControllerParameterType.Int:
                            targetAnimator.SetInteger(
                                parameter.NameHash,
                                parameter.IntValue);
                            break;

                        case AnimatorControllerParameterType.Bool:
                            targetAnimator.SetBool(
                                parameter.NameHash,
                                parameter.BoolValue);
                            break;

                        case AnimatorControllerParameterType.Trigger:
                            // An unset trigger is reset explicitly, so a trigger already pending
                            // on the target does not survive the restore.
                            if (parameter.BoolValue)
                                targetAnimator.SetTrigger(
                                    parameter.NameHash);
                            else
                                targetAnimator.ResetTrigger(
                                    parameter.NameHash);
                            break;
                    }
                }
            }

            // Uses the smaller layer count, so a target with fewer layers stays in range. Extra
            // target layers are left untouched.
            int layerCount = Mathf.Min(
                _layers.Length,
                targetAnimator.layerCount);

            for (int layer = 0; layer < layerCount; layer++)
            {
                var layerSnapshot = _layers[layer];

                targetAnimator.SetLayerWeight(
                    layer,
                    layerSnapshot.LayerWeight);

                targetAnimator.Play(
                    layerSnapshot.FullPathHash,
                    layer,
                    layerSnapshot.NormalizedTime);
            }

            // Applies the Play calls and parameters now instead of on the next animator update.
            targetAnimator.Update(0f);

            // The transform is set after the update, so any offset the evaluation produced is
            // overwritten.
            var t = targetAnimator.transform;
            t.localPosition = _localPosition;
            t.localRotation = _localRotation;
            targetAnimator.applyRootMotion = usesRootMotion;
        }

        /// <summary>
        /// The arrays hold structs, so Array.Copy gives a fully independent copy.
        /// </summary>
        public AnimatorSnapshot Clone()
        {
            var clone = new AnimatorSnapshot
            {
                _localPosition = _localPosition,
                _localRotation = _localRotation,
                _speed = _speed
            };

            if (_layers != null)
            {
                clone._layers =
                    new LayerStateSnapshot[_layers.Length];

                System.Array.Copy(
                    _layers,
                    clone._layers,
                    _layers.Length);
            }

            if (_parameters != null)
            {
                clone._parameters =
                    new ParameterSnapshot[_parameters.Length];

                System.Array.Copy(
                    _parameters,
                    clone._parameters,
                    _parameters.Length);
            }

            return clone;
        }
    }
}
