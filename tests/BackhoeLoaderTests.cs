/*
 * Checks that a backhoe loader's seat decides which arm works and where cargo anchors. The back
 * seat enables the excavator arm, disables the front loader arm and anchors cargo to the object
 * named back anchor. Going back to the front seat reverses all three.
 */
using Xunit;

namespace VehicleDynamics
{
    public class BackhoeLoaderTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh machine on
        /// the front seat.
        /// </summary>
        private readonly Vehicle machine = Prefabs.BackhoeLoader();
        private readonly IBackhoeLoader backhoe;
        private readonly IExcavator backArm;
        private readonly IWheelLoader frontArm;
        private readonly CargoManager cargo;

        public BackhoeLoaderTests()
        {
            backhoe = machine.GetInteriorComponent<IBackhoeLoader>();
            backArm = machine.GetInteriorComponent<IExcavator>();
            frontArm = machine.GetInteriorComponent<IWheelLoader>();
            // The cargo manager sits on the machine itself, while the arms and seat are looked up
            // among its interior parts.
            cargo = machine.GetComponent<CargoManager>();
        }

        [Fact]
        public void BackSeatEnablesTheBackArmAndAnchorsTheCargoBehind()
        {
            Assert.False(backArm.Enabled);
            backhoe.SetSeatPosition(BackhoeLoader.SeatPositionType.back);
            Assert.True(backArm.Enabled);
            Assert.False(frontArm.ArmEnabled);
            Assert.Equal("back anchor", cargo.Anchor.gameObject.name);
        }

        [Fact]
        public void FrontSeatAgainSwapsTheArmsAndCargoBack()
        {
            backhoe.SetSeatPosition(BackhoeLoader.SeatPositionType.back);
            backhoe.SetSeatPosition(BackhoeLoader.SeatPositionType.front);
            Assert.False(backArm.Enabled);
            Assert.True(frontArm.ArmEnabled);
            Assert.Equal("front anchor", cargo.Anchor.gameObject.name);
        }

        [Fact]
        public void ChoosingTheSeatItHasChangesNothing()
        {
            // The machine already starts on the front seat, so choosing it again leaves the cargo
            // anchor unset and the back arm disabled.
            backhoe.SetSeatPosition(BackhoeLoader.SeatPositionType.front);
            Assert.Null(cargo.Anchor);
            Assert.False(backArm.Enabled);
        }
    }
}
