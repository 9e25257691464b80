/*
 * Ignition key position as an IgnitionState, with SetBlocked taking a blocker object.
 */
namespace VehicleDynamics
{
    public interface IIgnitionController
    {
        IgnitionState KeyStatus { get; set; }
        bool IsBlocked { get; }
        void SetBlocked(object blocker, bool blocked);
    }
}
