/*
 * Checks how an excavator loader's hydraulic rpm control drives the tracked controller's
 * fastIdleRpm and throttle. ECO sets 1600 and HIGH_POWER sets 1950. A mode is refused while the
 * engine is off. Delivered hydraulic energy raises the idle through feedback, and breakdown holds
 * it at 1600. After more than three seconds without hydraulics the idle drops to 1400, until
 * hydraulics are used again.
 */
using UnityEngine;
using VehiclePhysics;
using Xunit;

namespace VehicleDynamics
{
    public class HydraulicRPMControlTests
    {
        private readonly Vehicle machine = Prefabs.ExcavatorLoader(new ExcavatorLoaderSettings());
        private readonly IHydraulicRPMControl rpmControl;
        private readonly VPHydraulicTrackedVehicleController physics;
        private readonly EnergyProvider energy;

        public HydraulicRPMControlTests()
        {
            rpmControl = machine.GetInteriorComponent<IHydraulicRPMControl>();
            physics = (VPHydraulicTrackedVehicleController)machine.VehicleBase;
            // The tests stand for hydraulics in use by writing to this provider's
            // sensorDeliveredEnergy.
            energy = (EnergyProvider)physics.GetInternalObject(typeof(EnergyProvider));
            Host.Report(machine, VehicleData.EngineWorking, 1);
        }

        [Fact]
        public void ModeSetsTheFastIdleAndTheAcceleratorTheThrottle()
        {
            rpmControl.SetMode(HydraulicRPMControl.Mode.HIGH_POWER);
            Assert.Equal(1950f, physics.fastIdleRpm);
            rpmControl.SetAccelerator(0.5f);
            // An accelerator of 0.5 reaches the throttle input as 5000, which is a scale of 10000.
            Assert.Equal(5000, physics.data.Get(Channel.Input, InputData.Throttle));
        }

        [Fact]
        public void ModeIsNotTakenWhileTheEngineIsOff()
        {
            Host.Report(machine, VehicleData.EngineWorking, 0);
            rpmControl.SetMode(HydraulicRPMControl.Mode.ECO);
            // fastIdleRpm is still at its starting value of 0, so the refused mode was never
            // applied.
            Assert.Equal(0f, physics.fastIdleRpm);
            Host.Report(machine, VehicleData.EngineWorking, 1);
            rpmControl.SetMode(HydraulicRPMControl.Mode.ECO);
            Assert.Equal(1600f, physics.fastIdleRpm);
        }

        [Fact]
        public void BreakdownHolds1600()
        {
            rpmControl.SetBreakdownBehaviour(true);
            rpmControl.SetMode(HydraulicRPMControl.Mode.HIGH_POWER);
            // Energy 50 raises the idle in the feedback test below, but here breakdown holds 1600
            // even in HIGH_POWER.
            energy.sensorDeliveredEnergy = 50f;
            rpmControl.UpdateHydraulicsRpmFeedback();
            Assert.Equal(1600f, physics.fastIdleRpm);
        }

        [Fact]
        public void IdlesAfterMoreThan3SecondsWithoutHydraulicsUntilTheyAreUsed()
        {
            Time.unscaledDeltaTime = 1f;
            // Three one-second updates add up to exactly 3 seconds, which is not yet enough to
            // idle; the fourth update crosses that limit.
            for (int second = 0; second < 3; second++)
            {
                rpmControl.UpdateIdlingMode(true);
            }
            Assert.False(rpmControl.IsIdling);
            rpmControl.UpdateIdlingMode(true);
            Assert.True(rpmControl.IsIdling);
            Assert.Equal(1400f, physics.fastIdleRpm);

            energy.sensorDeliveredEnergy = 50f;
            rpmControl.UpdateIdlingMode(true);
            Assert.False(rpmControl.IsIdling);
            // Using the hydraulics ends idling and sets 1900 here with no mode chosen, against
            // 1800 in ECO below.
            Assert.Equal(1900f, physics.fastIdleRpm);
        }

        [Fact]
        public void FeedbackFollowsTheHydraulicsAndKeepsTheMode()
        {
            rpmControl.SetMode(HydraulicRPMControl.Mode.ECO);
            energy.sensorDeliveredEnergy = 50f;
            rpmControl.UpdateHydraulicsRpmFeedback();
            // In ECO, energy 50 lifts the idle from 1600 to 1800, and energy 0 brings it back to
            // the mode's 1600.
            Assert.Equal(1800f, physics.fastIdleRpm);
            energy.sensorDeliveredEnergy = 0f;
            rpmControl.UpdateHydraulicsRpmFeedback();
            Assert.Equal(1600f, physics.fastIdleRpm);
        }
    }
}
