/*
 * Checks the excavator arm on a backhoe loader. Inputs are scaled by SetSpeedRate and reach the
 * control only while the arm is enabled, the engine is reported working and no blocker is held. A
 * contact under the front bucket stops or damps moves into it and sets input gravities. After the
 * contact ends, the swing and front bucket gravities read 3.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Xunit;

namespace VehicleDynamics
{
    public class ExcavatorTests
    {
        private readonly Vehicle machine = Prefabs.BackhoeLoader();
        private readonly IExcavator arm;

        public ExcavatorTests()
        {
            arm = machine.GetInteriorComponent<IExcavator>();
            // The arm starts disabled on the front seat, so each test enables it and reports the
            // engine working.
            arm.Enabled = true;
            Host.Report(machine, VehicleData.EngineWorking, 1);
        }

        [Fact]
        public void InputsAreScaledAndReachTheControlOnlyWhileOnAndEnabled()
        {
            arm.SetSpeedRate = 0.5f;
            arm.SetSwingInput(1f);
            arm.SetBucketInput(1f);
            Assert.Equal(0.5f, arm.GetSwingInput());
            // The bucket input comes out negated, so 1 at rate 0.5 gives -0.5.
            Assert.Equal(-0.5f, arm.GetBucketInput());

            arm.Enabled = false;
            arm.SetBoomInput(1f);
            Assert.Equal(0f, arm.GetBoomInput());
            arm.Enabled = true;
            Host.Report(machine, VehicleData.EngineWorking, 0);
            arm.SetArmInput(1f);
            Assert.Equal(0f, arm.GetArmInput());
        }

        [Fact]
        public void InputPassesOnlyOnceTheLastBlockerIsReleased()
        {
            // Input stays at 0 while any blocker is held; releasing one of the two blockers is not
            // enough.
            object cab = new object(), door = new object();
            arm.SetBlocked(cab, true);
            arm.SetBlocked(door, true);
            arm.SetBlocked(cab, false);
            arm.SetBoomInput(1f);
            Assert.Equal(0f, arm.GetBoomInput());
            arm.SetBlocked(door, false);
            arm.SetBoomInput(1f);
            Assert.Equal(1f, arm.GetBoomInput());
        }

        [Fact]
        public void MoveIntoObstacleIsStoppedOrCompressedAndGravitiesRiseWhileColliding()
        {
            ExcavatorLoaderControl control = machine.VehicleBase.GetComponent<ExcavatorLoaderControl>();
            // A fixed time step keeps the damped values below repeatable.
            Time.deltaTime = 0.1f;
            // The machine faces -z, so the obstacle's +x is the arm's -x.
            Host.Collide(machine, 0, new Vector3(1f, 1f, 0f));
            arm.CheckCollisions();
            // While colliding, the boom gravity reads 100.
            Assert.Equal(100f, control.boomInputGravity);

            arm.SetSwingInput(1f);
            Assert.Equal(0f, arm.GetSwingInput());
            Assert.True(arm.IsSwingMoving());
            arm.SetBoomInput(-1f);
            // The negative boom move is damped to about -0.0121 rather than stopped, and the arm
            // move to about -0.21.
            Assert.Equal(-0.0121f, arm.GetBoomInput(), 4);
            Assert.True(arm.IsBoomMoving());
            arm.SetArmInput(-1f);
            Assert.Equal(-0.21f, arm.GetArmInput(), 4);
            arm.SetBoomInput(1f);
            // A positive boom input passes in full during the same contact.
            Assert.Equal(1f, arm.GetBoomInput());
            arm.Enabled = false;
            arm.SetBucketInput(1f);
            Assert.Equal(0f, arm.GetBucketInput());
            // A disabled arm or a stopped engine zeroes the input even while colliding.
            Host.Report(machine, VehicleData.EngineWorking, 0);
            arm.SetBoomInput(-1f);
            Assert.Equal(0f, arm.GetBoomInput());

            Host.Leave(machine, 0);
            arm.CheckCollisions();
            // Once the contact has ended, the swing and front bucket gravities read 3.
            Assert.Equal(3f, control.swingInputGravity);
            Assert.Equal(3f, control.frontBucketInputGravity);
        }
    }
}
