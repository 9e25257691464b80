/*
 * Checks the excavator loader's joints against a contact reported on collider 1, under the rear
 * bucket. The boom move into the obstacle stops in aguilon mode, or when that mode is always
 * active. The arm move stops only with a level cylinder. Moving tracks block opening the front
 * bucket only when that setting is on. The bucket pedals split the front bucket input by its sign.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Xunit;

namespace VehicleDynamics
{
    public class ExcavatorLoaderTests
    {
        /// <summary>
        /// Builds a fresh machine with the engine reported working, reports a stay contact with the
        /// given normal on collider 1, and has the loader take the contact in through
        /// CheckCollisions before any input is set.
        /// </summary>
        private static IExcavatorLoader Loader(ExcavatorLoaderSettings settings, Vector3 obstacle, out Vehicle machine)
        {
            machine = Prefabs.ExcavatorLoader(settings);
            Host.Report(machine, VehicleData.EngineWorking, 1);
            Host.Collide(machine, 1, obstacle);
            IExcavatorLoader loader = machine.GetInteriorComponent<IExcavatorLoader>();
            loader.CheckCollisions();
            return loader;
        }

        [Fact]
        public void InAguilonModeAMoveIntoTheObstacleIsStoppedAndCountsAsMoving()
        {
            ExcavatorLoaderSettings settings = new ExcavatorLoaderSettings { usesLevelCylinder = true };
            // With an upward contact normal, a negative boom input is the move that the mode under
            // test stops.
            IExcavatorLoader loader = Loader(settings, new Vector3(0f, 1f, 0f), out Vehicle machine);
            // Setting usesLevelCylinder also switches on the control's autoLeveling.
            Assert.True(machine.VehicleBase.GetComponent<ExcavatorLoaderControl>().autoLeveling);

            loader.SetAguilonMode(true);
            loader.SetBoomInput(-1f);
            Assert.Equal(0f, loader.GetBoomInput());
            // The stopped request is still reported as boom motion even though its input reads 0.
            Assert.True(loader.IsBoomMoving());
        }

        [Fact]
        public void OutsideAguilonModeTheMovePassesUnlessModeIsAlwaysActive()
        {
            IExcavatorLoader loader = Loader(new ExcavatorLoaderSettings(), new Vector3(0f, 1f, 0f), out _);
            loader.SetBoomInput(-1f);
            Assert.Equal(-1f, loader.GetBoomInput());

            ExcavatorLoaderSettings settings = new ExcavatorLoaderSettings { isAguilonModeAlwaysActive = true };
            // With isAguilonModeAlwaysActive the same move is stopped without any call to
            // SetAguilonMode.
            loader = Loader(settings, new Vector3(0f, 1f, 0f), out _);
            loader.SetBoomInput(-1f);
            Assert.Equal(0f, loader.GetBoomInput());
        }

        [Fact]
        public void WithLevelCylinderTheArmReadsTheObstacleThroughTheSwingJoint()
        {
            ExcavatorLoaderSettings settings = new ExcavatorLoaderSettings { isAguilonModeAlwaysActive = true };
            // With a +z normal the negative arm move passes; once usesLevelCylinder is set, the
            // same contact stops it.
            IExcavatorLoader loader = Loader(settings, new Vector3(0f, 0f, 1f), out _);
            loader.SetArmInput(-1f);
            Assert.Equal(-1f, loader.GetArmInput());

            // The same settings object is reused, so aguilon mode stays always active for the
            // second machine.
            settings.usesLevelCylinder = true;
            loader = Loader(settings, new Vector3(0f, 0f, 1f), out _);
            loader.SetArmInput(-1f);
            Assert.Equal(0f, loader.GetArmInput());
        }

        [Fact]
        public void MovingTracksBlockTheFrontBucketOnlyWhenSet()
        {
            // A zero normal leaves every input in this test free, so only track motion decides the
            // result.
            IExcavatorLoader loader = Loader(new ExcavatorLoaderSettings(), Vector3.zero, out Vehicle machine);
            // A nonzero speed makes the tracks count as moving.
            Host.Report(machine, VehicleData.Speed, 1500);
            loader.SetFrontBucketInput(1f);
            Assert.Equal(1f, loader.GetFrontBucketInput());

            ExcavatorLoaderSettings settings = new ExcavatorLoaderSettings { areTracksBlockingBucketOpening = true };
            loader = Loader(settings, Vector3.zero, out machine);
            Host.Report(machine, VehicleData.Speed, 1500);
            loader.SetFrontBucketInput(1f);
            Assert.Equal(0f, loader.GetFrontBucketInput());
            // Once speed drops back to 0, the same opening input passes again.
            Host.Report(machine, VehicleData.Speed, 0);
            loader.SetFrontBucketInput(1f);
            Assert.Equal(1f, loader.GetFrontBucketInput());
        }

        [Fact]
        public void PedalsReadBackTheFrontBucketInput()
        {
            IExcavatorLoader loader = Loader(new ExcavatorLoaderSettings(), Vector3.zero, out _);
            loader.SetFrontBucketInput(0.6f);
            Assert.Equal(0.6f, loader.GetOpenBucketPedal());
            Assert.Equal(0f, loader.GetCloseBucketPedal());
            // A negative input shows as its magnitude on the close pedal: -0.4 gives close 0.4 and
            // open 0, just as +0.6 gave open 0.6 and close 0.
            loader.SetFrontBucketInput(-0.4f);
            Assert.Equal(0f, loader.GetOpenBucketPedal());
            Assert.Equal(0.4f, loader.GetCloseBucketPedal());
        }
    }
}
