/*
 * Checks that each prefab machine gets its own interior parts and not the others tested here. The
 * excavator loader has the loader, rpm control and grill dryer, but no excavator arm, seat or
 * dumper. The backhoe loader has the arm and seat but no loader or rpm control, and the dumper has
 * its dumper part.
 */
using Xunit;

namespace VehicleDynamics
{
    public class VehicleTests
    {
        [Fact]
        public void AwakeCreatesAndJoinsEachMachinesParts()
        {
            Vehicle loader = Prefabs.ExcavatorLoader(new ExcavatorLoaderSettings());
            Assert.NotNull(loader.GetInteriorComponent<IExcavatorLoader>());
            Assert.NotNull(loader.GetInteriorComponent<IHydraulicRPMControl>());
            Assert.NotNull(loader.GetInteriorComponent<IGrillDryControl>());
            Assert.Null(loader.GetInteriorComponent<IExcavator>());
            Assert.Null(loader.GetInteriorComponent<IBackhoeLoader>());
            Assert.Null(loader.GetInteriorComponent<IDumper>());

            Vehicle backhoe = Prefabs.BackhoeLoader();
            Assert.NotNull(backhoe.GetInteriorComponent<IExcavator>());
            Assert.NotNull(backhoe.GetInteriorComponent<IBackhoeLoader>());
            Assert.Null(backhoe.GetInteriorComponent<IExcavatorLoader>());
            Assert.Null(backhoe.GetInteriorComponent<IHydraulicRPMControl>());

            Assert.NotNull(Prefabs.Dumper().GetInteriorComponent<IDumper>());
        }
    }
}
