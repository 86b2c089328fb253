using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The rules, branches and error paths that jobs 15 to 27 rest on.</summary>
    public class Rules15To27
    {
        static string Label(App app, int n, string path) { return app.Screen(n).First(l => l.StartsWith("label " + path + ": ")).Substring(path.Length + 8); }

        [Fact]
        public void CalculatorClampsWastageAtFiftyAndClearsOnAZeroTile()
        {
            App app = App.Run(Jobs15To27.Calculator + "type Calculator(Clone)/_attrition 80\nscreen\ntype Calculator(Clone)/_productH 0\nscreen");
            Assert.Contains("input Calculator(Clone)/_attrition: 50", app.Screen(0));
            Assert.Equal("50", Label(app, 0, "Calculator(Clone)/_use"));
            Assert.Equal(("", "0.0"), (Label(app, 1, "Calculator(Clone)/_use"), Label(app, 1, "Calculator(Clone)/_case")));
        }
    }
}
