using UnityEngine;
using VehiclePhysics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VehicleDynamics
{
    // Plays the physics' part in the tests: what it reports to the machine.
    internal static class Host
    {
        /// <summary>
        /// Writes on the vehicle channel, as the physics would.
        /// </summary>
        public static void Report(Vehicle machine, int id, int value)
        {
            machine.VehicleBase.data.Set(Channel.Vehicle, id, value);
        }

        // Collider 0 is under the front bucket, 1 under the rear one.
        public static void Collide(Vehicle machine, int collider, Vector3 normal)
        {
            ContactPoint contact = new ContactPoint();
            contact.normal = normal;
            Collision collision = new Collision();
            collision.contacts = new[] { contact };
            // SendMessage calls OnCollisionStay on the collider's components, as Unity's physics
            // would.
            Collider(machine, collider).SendMessage("OnCollisionStay", collision);
        }

        public static void Leave(Vehicle machine, int collider)
        {
            // An empty Collision, because exit carries no contacts.
            Collider(machine, collider).SendMessage("OnCollisionExit", new Collision());
        }

        private static GameObject Collider(Vehicle machine, int collider)
        {
            // The index follows GetComponentsInChildren order, so the collider numbers depend on
            // the prefab's hierarchy.
            return machine.VehicleBase.GetComponentsInChildren<CollisionChecker>()[collider].gameObject;
        }
    }
}
