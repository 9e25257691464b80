/*
 * Checks that switching the excavator loader's grill dryer on and off shows up at once in
 * GrillsAreDrying, with no frame update in between.
 */
using Xunit;

namespace VehicleDynamics
{
    public class GrillDryControlTests
    {
        [Fact]
        public void DryerSwitchesOnAndOff()
        {
            IGrillDryControl dryer = Prefabs.ExcavatorLoader(new ExcavatorLoaderSettings()).GetInteriorComponent<IGrillDryControl>();
            dryer.SetDryer(true);
            Assert.True(dryer.GrillsAreDrying());
            dryer.SetDryer(false);
            Assert.False(dryer.GrillsAreDrying());
        }
    }
}
