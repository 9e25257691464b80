using VehiclePhysics;

namespace VehicleDynamics
{
    public static class Utils
    {
        public static bool IsEngineWorking(VehicleBase vehicle)
        {
            // Any nonzero value counts as working.
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineWorking) != 0;
        }

        // A float as the data bus's int: the value times its scale.
        public static int Float2OBDII(float value, float scale)
        {
            // Rounds half to even: 0.5 at scale 5 gives 2, not 3.
            return (int)System.Math.Round(value * scale);
        }
    }
}
