/*
 * Chooses the fast idle rpm of a hydraulic tracked vehicle from a work mode, an idling state and a
 * breakdown flag. SetVehiclePhysics must run first to cast the vehicle and fetch its
 * EnergyProvider. OnModeChanged applies the rpm for the current state. UpdateIdlingMode and
 * UpdateHydraulicsRpmFeedback act over repeated calls: hydraulic demand lifts the idle to 1800
 * rpm, and after more than 3 s with no demand and idle mode on, the rpm drops to 1400.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class HydraulicRPMControl : IHydraulicRPMControl, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        public enum Mode
        {
            ECO,
            POWER,
            HIGH_POWER
        }

        private Mode currentMode = Mode.POWER;
        private bool breakdown;
        private float timeToIdling;

        public bool IsIdling { get; private set; }

        public bool IsIdleModeActive { get; private set; }
        private VPHydraulicTrackedVehicleController VPvehicle;
        private EnergyProvider energyProvider;

        public void SetMode(Mode newMode)
        {
            // Mode changes are ignored while Utils.IsEngineWorking reports the engine off, so
            // currentMode stays as it was.
            if (Utils.IsEngineWorking(VPvehicle))
            {
                Mode oldMode = currentMode;
                currentMode = newMode;
                if (oldMode != currentMode)
                {
                    OnModeChanged();
                }
            }
        }

        public void SetAccelerator(float value)
        {
            VPvehicle.data.Set(Channel.Input, InputData.Throttle, Utils.Float2OBDII(value, 10000f));
        }

        public void SetBreakdownBehaviour(bool enable)
        {
            breakdown = enable;
            OnModeChanged();
        }

        public void UpdateIdlingMode(bool IdleMode)
        {
            if (IsIdleModeActive != IdleMode)
            {
                IsIdleModeActive = IdleMode;
            }
            // Uses unscaled frame time, so slowing game time does not stall the countdown. Any
            // hydraulic demand, or turning idle mode off, resets the countdown and ends idling.
            if (!AreHydraulicsWorking() & IdleMode)
            {
                timeToIdling += Time.unscaledDeltaTime;
            }
            else
            {
                timeToIdling = 0f;
                if (IsIdling)
                {
                    IsIdling = false;
                    OnModeChanged();
                }
            }
            if (timeToIdling > 3f && !IsIdling)
            {
                IsIdling = true;
                OnModeChanged();
            }
        }

        public void UpdateHydraulicsRpmFeedback()
        {
            if (breakdown)
            {
                return;
            }
            // Demand raises fast idle to 1800 regardless of mode. Once demand stops, each call
            // reapplies the mode rpm unless idling.
            if (AreHydraulicsWorking())
            {
                VPvehicle.fastIdleRpm = 1800f;
            }
            else if (!IsIdling)
            {
                OnModeChanged();
            }
        }

        private bool AreHydraulicsWorking()
        {
            // Working means more than 1% of max energy is delivered; 5 of 1000 gives 0.005 and
            // counts as not working.
            return energyProvider.sensorDeliveredEnergy / energyProvider.maxEnergy > 0.01f;
        }

        private void OnModeChanged()
        {
            // Priority is idling at 1400, then breakdown at 1600, then the mode: ECO 1600, POWER
            // 1900, HIGH_POWER 1950.
            if (IsIdling)
            {
                VPvehicle.fastIdleRpm = 1400f;
            }
            else if (breakdown)
            {
                VPvehicle.fastIdleRpm = 1600f;
            }
            else
            {
                switch (currentMode)
                {
                    case Mode.ECO:
                        VPvehicle.fastIdleRpm = 1600f;
                        return;
                    case Mode.POWER:
                        VPvehicle.fastIdleRpm = 1900f;
                        return;
                    case Mode.HIGH_POWER:
                        VPvehicle.fastIdleRpm = 1950f;
                        return;
                    default:
                        return;
                }
            }
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            // The cast throws if the base is another controller type.
            VPvehicle = (VPHydraulicTrackedVehicleController)vehiclebase;
            GetInternalObject();
        }

        public void GetInternalObject()
        {
            energyProvider = VPvehicle.GetInternalObject(typeof(EnergyProvider)) as EnergyProvider;
        }
    }
}
