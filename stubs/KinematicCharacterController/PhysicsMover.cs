// Stand-in for the Kinematic Character Controller's PhysicsMover: a moving platform; the battle has none.
using UnityEngine;

namespace KinematicCharacterController
{
    /// <summary>
    /// Empty here; the real mover drives a rigidbody.
    /// </summary>
    public class PhysicsMover : MonoBehaviour
    {
    }
}
