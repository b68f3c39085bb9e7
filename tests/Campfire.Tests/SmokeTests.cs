using Xunit;

namespace Campfire.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void PlotControlOpens()
        {
            using (var c = new Telnotro.Campfire.PlotControl()) { Assert.NotNull(c.plotViewState); }
        }
    }
}
