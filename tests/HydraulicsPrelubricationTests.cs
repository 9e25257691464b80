/*
 * Checks that holding the key at Ignite on an excavator loader keeps the key input at On for six
 * one-second updates, then lets Ignite through on the seventh. Turning the key to Off restarts
 * that wait, and a block never turns Off into On.
 */
using UnityEngine;
using VehiclePhysics;
using Xunit;

namespace VehicleDynamics
{
    public class HydraulicsPrelubricationTests
    {
        private readonly Vehicle machine = Prefabs.ExcavatorLoader(new ExcavatorLoaderSettings());
        private readonly IIgnitionController ignition;

        public HydraulicsPrelubricationTests()
        {
            ignition = machine.GetInteriorComponent<IIgnitionController>();
            ignition.KeyStatus = IgnitionState.Ignite;
            // Every update counts as one second, so the loop count in KeyAfter is a time in
            // seconds.
            Time.deltaTime = 1f;
        }

        private int KeyAfter(int seconds)
        {
            for (int second = 0; second < seconds; second++)
            {
                // SendMessage runs Update on every component of the machine object that has one.
                machine.gameObject.SendMessage("Update");
            }
            return machine.VehicleBase.data.Get(Channel.Input, InputData.Key);
        }

        [Fact]
        public void IgnitionIsBlockedUntilPrelubricated()
        {
            // A key input of 0 is On, so after six seconds Ignite is still held back.
            Assert.Equal(0, KeyAfter(6));
            Assert.True(machine.GetInteriorComponent<IHydraulicsPrelubrication>().IsPrelubricating);
            Assert.Equal(1, KeyAfter(1));
        }

        [Fact]
        public void TurningTheKeyBackResetsTheTime()
        {
            KeyAfter(4);
            ignition.KeyStatus = IgnitionState.Off;
            // The Off position passes unchanged as -1, and the time counted so far is discarded.
            Assert.Equal(-1, KeyAfter(1));
            ignition.KeyStatus = IgnitionState.Ignite;
            Assert.Equal(0, KeyAfter(6));
            Assert.Equal(1, KeyAfter(1));
        }

        [Fact]
        public void ABlockDoesNotSwitchTheIgnitionOn()
        {
            ignition.KeyStatus = IgnitionState.Off;
            ignition.SetBlocked(this, true);
            Assert.Equal(-1, KeyAfter(1));
        }
    }
}
