using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void PhoneStartShowsTheGuideOnFirstRun()
        {
            App app = App.Run("wait 3\nscreen");
            Assert.Contains(app.Screen(), l => l.StartsWith("view GuidePanel"));
        }
    }
}
