namespace VehicleDynamics
{
    // The value is the one the key writes to InputData.Key.
    public enum IgnitionState
    {
        Off = -1,
        On = 0,
        Ignite = 1
    }
}
