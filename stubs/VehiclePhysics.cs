// Stand-in for the vehicle physics library, which no registry serves: only the members that the project,
// its example and its tests call. It holds the values that the project reads and writes; it simulates nothing.
using System;
using UnityEngine;

namespace VehiclePhysics
{
    public static class Channel
    {
        public const int Input = 0;
        public const int Vehicle = 1;
    }

    public static class InputData
    {
        public const int Throttle = 1;
        public const int Key = 2;
    }

    public static class VehicleData
    {
        public const int EngineWorking = 0;
        public const int EngineRpm = 1;
        public const int Speed = 2;
    }

    // The data bus: ints by channel and id; a float goes on it scaled.
    public class DataBus
    {
        private readonly int[,] values = new int[2, 3];

        public int Get(int channel, int id)
        {
            return values[channel, id];
        }

        public void Set(int channel, int id, int value)
        {
            values[channel, id] = value;
        }
    }

    public class VehicleBase : MonoBehaviour
    {
        public DataBus data = new DataBus();

        public virtual object GetInternalObject(Type type)
        {
            return null;
        }
    }

    public class EnergyProvider
    {
        public float sensorDeliveredEnergy;
        public float maxEnergy;
    }

    public class VPHydraulicTrackedVehicleController : VehicleBase
    {
        public float fastIdleRpm;
        private readonly EnergyProvider energyProvider = new EnergyProvider();

        public override object GetInternalObject(Type type)
        {
            return type == typeof(EnergyProvider) ? energyProvider : null;
        }
    }
}

namespace VehiclePhysics.Specialized
{
    public class ExcavatorLoaderControl : MonoBehaviour
    {
        public float swingInput, boomInput, armInput, frontBucketInput, rearBucketInput;
        public float swingInputGravity, boomInputGravity, armInputGravity, frontBucketInputGravity, rearBucketInputGravity;
        public float swingPosition, boomPosition, armPosition, frontBucketPosition, rearBucketPosition;
        public Transform swingJoint, boomJoint, armJoint, frontBucketJoint, rearBucketJoint;
        public bool autoLeveling;
    }

    public class DumperControl : MonoBehaviour
    {
        public float rate;
        public float input;
        public float position;
        public Transform dumpBodyJoint;
    }
}
