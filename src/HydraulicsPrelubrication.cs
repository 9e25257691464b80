/*
 * Holds the ignition blocked for timeToPrelubricate seconds whenever the key is at Ignite and the
 * engine isn't running, and reports that window through IsPrelubricating. Update does nothing
 * until SetVehicle has supplied the ignition controller and engine.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class HydraulicsPrelubrication : MonoBehaviour, IHydraulicsPrelubrication, IVehicleReliant
    {
        public bool IsPrelubricating { get; private set; }

        public float timeToPrelubricate = 6f;
        private IIgnitionController ignitionController;
        private IEngine engine;
        private bool _initialized;
        private float prelubricationTime;

        public void SetVehicle(Vehicle vehicle)
        {
            ignitionController = vehicle.GetInteriorComponent<IIgnitionController>();
            engine = vehicle.GetInteriorComponent<IEngine>();
            _initialized = true;
        }

        void Update()
        {
            if (!_initialized)
            {
                return;
            }
            

            if (ignitionController.KeyStatus == IgnitionState.Ignite && !engine.IsWorking())
            {
                if (prelubricationTime < timeToPrelubricate)
                {
                    // Registers its own block only when no other blocker holds the ignition. The
                    // timer advances either way, so when a block already exists, no prelubrication
                    // is reported.
                    if (!IsPrelubricating && !ignitionController.IsBlocked)
                    {
                        ignitionController.SetBlocked(this, true);
                        IsPrelubricating = true;
                    }
                    prelubricationTime += Time.deltaTime;
                }
                else
                {
                    if (IsPrelubricating)
                    {
                        ignitionController.SetBlocked(this, false);
                        IsPrelubricating = false;        
                    }
                }
            }
            else
            {
                if (IsPrelubricating)
                {
                    ignitionController.SetBlocked(this, false);
                    IsPrelubricating = false;
                }
                // Leaving Ignite or starting the engine restarts the full wait for the next
                // attempt.
                prelubricationTime = 0f;
            }
        }
    }
}
