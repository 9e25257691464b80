/*
 * Checks how the dumper passes its input on to DumperControl. With the engine reported working at
 * 2000 rpm, a full input goes through and the rate rises to 0.7. At 800 rpm, with the engine not
 * reported working, the input stays 0 and the rate stays 0.5.
 */
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Xunit;

namespace VehicleDynamics
{
    public class DumperTests
    {
        private readonly Vehicle machine = Prefabs.Dumper();
        private readonly IDumper dumper;
        private readonly DumperControl control;

        public DumperTests()
        {
            dumper = machine.GetInteriorComponent<IDumper>();
            control = machine.VehicleBase.GetComponent<DumperControl>();
        }

        [Fact]
        public void AtMaximumRpmTheInputPassesAtTheBoostedRate()
        {
            Host.Report(machine, VehicleData.EngineWorking, 1);
            // The rpm is reported multiplied by 1000, which is the scale these values are written
            // at on the bus.
            Host.Report(machine, VehicleData.EngineRpm, 2000 * 1000);
            dumper.SetDumpInput(1f);
            Assert.Equal(1f, control.input);
            Assert.Equal(0.7f, control.rate, 4);
        }

        [Fact]
        public void AtIdleTheRateStaysAndWithTheEngineOffNoInputPasses()
        {
            // EngineWorking is never reported in this test, so the fresh bus still holds 0 for it.
            Host.Report(machine, VehicleData.EngineRpm, 800 * 1000);
            dumper.SetDumpInput(1f);
            Assert.Equal(0f, control.input);
            Assert.Equal(0.5f, control.rate, 4);
        }
    }
}
