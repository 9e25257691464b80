/*
 * Read-only view of engine speed and state; Engine fills it from physics data.
 */
namespace VehicleDynamics
{
    public interface IEngine
    {
        float Rpm();
        float IdleRpm { get; }
        float MaxRpm { get; }
        bool IsWorking();
    }
}
