/*
 * Contract for a machine's dump body: an input setter, rotation and position read-outs, and four
 * settable flags.
 */
namespace VehicleDynamics
{
    public interface IDumper
    {
        void SetDumpInput(float input);
        UnityEngine.Quaternion DumpLocalRotation { get; }
        float DumpPosition { get; }
        bool FloatingDump { get; set; }
        bool FixedDump { get; set; }
        bool IsDumpGoingUp { get; set; }
        bool IsDumpGoingDown { get; set; }
    }
}
