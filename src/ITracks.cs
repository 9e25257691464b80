/*
 * Tells whether tracks move; Tracks answers from the Speed channel.
 */
namespace VehicleDynamics
{
    public interface ITracks
    {
        bool AreTracksMoving();
    }
}
