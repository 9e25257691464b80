/*
 * Reports engine state from the physics data. Rpm divides the stored EngineRpm value by 1000, so
 * 800000 gives 800, while IdleRpm and MaxRpm are fixed fields. vehicleBase stays null until
 * Vehicle.Awake calls SetVehiclePhysics, so Rpm and IsWorking need that call first.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class Engine : MonoBehaviour, IEngine, IVehiclePhysicsReliant
    {
        public float idleRpm = 800f;
        public float maxRpm = 2000f;
        private VehicleBase vehicleBase;

        public float IdleRpm
        {
            get { return idleRpm; }
        }

        public float MaxRpm
        {
            get { return maxRpm; }
        }

        public float Rpm()
        {
            return vehicleBase.data.Get(Channel.Vehicle, VehicleData.EngineRpm) / 1000f;
        }

        public bool IsWorking()
        {
            return Utils.IsEngineWorking(vehicleBase);
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicleBase = vehiclebase;
        }
    }
}
