/*
 * Keeps the mean contact normal of a collider's current collision: each OnCollisionStay recomputes
 * it from scratch, and OnCollisionExit sets it back to zero.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class CollisionChecker : MonoBehaviour
    {
        public Vector3 CollisionDirection { get; private set; }

        void OnCollisionStay(Collision collision)
        {
            Vector3 sum = Vector3.zero;
            foreach (ContactPoint contact in collision.contacts)
            {
                sum += contact.normal;
            }
            // This is a mean, not normalized: normals (0,1,0) and (1,0,0) give (0.5,0.5,0). No
            // contacts give zero instead of dividing by zero.
            CollisionDirection = collision.contacts.Length > 0 ? sum / collision.contacts.Length : Vector3.zero;
        }

        void OnCollisionExit(Collision collision)
        {
            CollisionDirection = Vector3.zero;
        }
    }
}
