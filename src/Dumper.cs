/*
 * Adapts a vehicle's DumperControl to the IDumper interface, scaling dump speed with engine rpm
 * and cutting dump input to zero while the engine isn't working. CreateIfDumper returns null when
 * the vehicle base has no DumperControl. The flag properties only store what callers set.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class Dumper : IDumper
    {
        public static Dumper CreateIfDumper(Vehicle vehicle)
        {
            DumperControl dumperControl = vehicle.VehicleBase.GetComponent<DumperControl>();

            if (dumperControl != null)
            {
                IEngine engine = vehicle.GetInteriorComponent<IEngine>();
                return new Dumper(dumperControl, engine);
            }
            return null;
        }
        private DumperControl dumperControl;
        private IEngine engine;
        private bool floatingDump;
        /// <summary>
        /// The base rate is captured once, so each SetDumpInput multiplies from it instead of
        /// compounding earlier boosts.
        /// </summary>
        private float initialDumpRate;
        private const float MaxRpmPowerBoostModifier = 1.4f;

        private Dumper(DumperControl dumperControl, IEngine engine)
        {
            this.engine = engine;
            this.dumperControl = dumperControl;
            initialDumpRate = dumperControl.rate;
        }

        public void SetDumpInput(float input)
        {
            // MathUtils.Scale is given rpm, idle and max rpm, and the bounds 1 and
            // MaxRpmPowerBoostModifier; its result scales the base rate.
            float boostFactor = MathUtils.Scale(engine.Rpm(), engine.IdleRpm, engine.MaxRpm, 1f, MaxRpmPowerBoostModifier);
            dumperControl.rate = initialDumpRate * boostFactor;
            dumperControl.input = engine.IsWorking() ? input : 0f;
        }

        public Quaternion DumpLocalRotation
        {
            get
            {
                return dumperControl.dumpBodyJoint.transform.localRotation;
            }
        }

        public float DumpPosition
        {
            get { return dumperControl.position; }
        }

        public bool FloatingDump
        {
            get { return floatingDump; }
            set { floatingDump = value; }
        }

        public bool FixedDump { get; set; }
        public bool IsDumpGoingUp { get; set; }
        public bool IsDumpGoingDown { get; set; }
    }
}
