/*
 * Reports the tracks as moving whenever the physics Speed channel is non-zero, in either
 * direction. Vehicle.Awake must supply the VehicleBase before any call.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class Tracks : MonoBehaviour, ITracks, IVehiclePhysicsReliant
    {
        private VehicleBase vehicleBase;

        public bool AreTracksMoving()
        {
            return vehicleBase.data.Get(Channel.Vehicle, VehicleData.Speed) != 0;
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicleBase = vehiclebase;
        }
    }
}
