using Xunit;

namespace Tests
{
    /// <summary>Settings (job 23): the calculator's count and cost and its bounds, and the chosen language kept.</summary>
    public class Settings
    {
        // The calculator of the My screen, not signed in, for a 3 x 4 m room and 600 x 600 mm tiles.
        const string Calculator = "wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\ntap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/_calculator\nwait 1\n" +
            "type Calculator(Clone)/_length 3\ntype Calculator(Clone)/_width 4\ntype Calculator(Clone)/_productW 600\ntype Calculator(Clone)/_productH 600\n";

        [Fact]
        public void CalculatorCountsTilesAndCost()
        {
            App app = App.Run(Calculator + "type Calculator(Clone)/_attrition 10\ntype Calculator(Clone)/_price 12.5\nscreen");
            Assert.Equal(("37", "462.5"), (ScreenLabels.Label(app, "Calculator(Clone)/_use"), ScreenLabels.Label(app, "Calculator(Clone)/_case")));
        }

        [Fact]
        public void CalculatorClampsWastageAtFiftyAndClearsOnAZeroTile()
        {
            App app = App.Run(Calculator + "type Calculator(Clone)/_attrition 80\nscreen\ntype Calculator(Clone)/_productH 0\nscreen");
            Assert.Contains("input Calculator(Clone)/_attrition: 50", app.Screen(0));
            Assert.Equal("50", ScreenLabels.Label(app, 0, "Calculator(Clone)/_use"));
            Assert.Equal(("", "0.0"), (ScreenLabels.Label(app, 1, "Calculator(Clone)/_use"), ScreenLabels.Label(app, 1, "Calculator(Clone)/_case")));
        }

        [Fact]
        public void TheChosenLanguageIsKeptForTheNextStart()
        {
            const string language = "tap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/_setting\nwait 1\ntap Set(Clone)/_language\nwait 1\n";
            App app = App.Run(SignInScripts.GuideWithLongerWaits + language + "tap Language(Clone)/English\nwait 1\nscreen");
            Assert.Contains("view Set(Clone)", app.Screen());
            Assert.DoesNotContain("view Language(Clone)", app.Screen());
            // Started again on that device, the Language view ticks English (a tap on a hidden tick reports no active object).
            app = App.Run(SignInScripts.GuideWithLongerWaits + language + "tap Language(Clone)/Chinese/Select\ntap Language(Clone)/English/Select", dataDir: app.DataDir);
            Assert.Contains("no active object Language(Clone)/Chinese/Select", app.Output);
            Assert.DoesNotContain("no active object Language(Clone)/English/Select", app.Output);
        }
    }
}
