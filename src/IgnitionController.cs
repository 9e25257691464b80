/*
 * Each frame, Update writes the key position to the input data bus as its integer enum value.
 * While any blocker is registered, Ignite is sent as On instead; Off and On pass unchanged.
 * Blockers are any objects passed to SetBlocked, and the key is released only when the last one is
 * removed. SetVehiclePhysics must run before the first Update, because Update writes through
 * vehicleBase.data.
 */
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class IgnitionController : MonoBehaviour, IIgnitionController, IVehiclePhysicsReliant
    {
        public IgnitionState KeyStatus { get; set; } = IgnitionState.Off;
        private List<object> blockersList = new List<object>();
        private VehicleBase vehicleBase;

        public bool IsBlocked
        {
            get { return blockersList.Count > 0; }
        }

        public void SetBlocked(object blocker, bool blocked)
        {
            if (blocked)
            {
                // List.Remove drops only one entry, so without this guard a blocker added twice
                // would keep the ignition blocked after it is released once.
                if (!blockersList.Contains(blocker))
                {
                    blockersList.Add(blocker);
                }
            }
            else
            {
                blockersList.Remove(blocker);
            }
        }

        void Update()
        {
            vehicleBase.data.Set(Channel.Input, InputData.Key, IsBlocked && KeyStatus == IgnitionState.Ignite ? (int)IgnitionState.On : (int)KeyStatus);
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicleBase = vehiclebase;
        }
    }
}
