using System.Net;
using FilterControl;
using Xunit;

public class FilterControllerTests
{
    [Fact]
    public void AddsAndRemovesAGlobalFilterThroughTheNativeInterface()
    {
        using (var controller = new FilterController())
        {
            Assert.Equal(0, controller.AddGlobalFilter(IPAddress.Loopback, FilterController.GF_FRAGMENTS));
            Assert.Equal(0, controller.AddGlobalFilter(IPAddress.Loopback, FilterController.GF_STRONGHOST));
            Assert.Single(controller.interfaces);

            Assert.Equal(0, controller.RevomeGlobalFilter(IPAddress.Loopback, FilterController.GF_FRAGMENTS));
            // The filter is gone, so a second removal is refused.
            Assert.Equal(-1, controller.RevomeGlobalFilter(IPAddress.Loopback, FilterController.GF_FRAGMENTS));
        }
    }

    [Fact]
    public void RefusesUnknownFiltersAndAddresses()
    {
        using (var controller = new FilterController())
        {
            Assert.Equal(-1, controller.AddGlobalFilter(IPAddress.Loopback, 5));
            Assert.Equal(-1, controller.RevomeGlobalFilter(IPAddress.Parse("127.0.0.2"), FilterController.GF_FRAGMENTS));
            Assert.Equal(-1, controller.GetFilterCount());
        }
    }
}
