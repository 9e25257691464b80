/*
 * Rpm control for the hydraulics. Vehicle.Awake adds a HydraulicRPMControl only when the physics
 * is a VPHydraulicTrackedVehicleController.
 */
namespace VehicleDynamics
{
    public interface IHydraulicRPMControl
    {
        bool IsIdling { get; }
        bool IsIdleModeActive { get; }
        void SetMode(HydraulicRPMControl.Mode newMode);
        void SetAccelerator(float value);
        void SetBreakdownBehaviour(bool enable);
        void UpdateIdlingMode(bool IdleMode);
        void UpdateHydraulicsRpmFeedback();
    }
}
