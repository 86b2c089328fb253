using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The order car (job 15): products added and removed, nothing selected, the car kept in the account's folder, and the iPad cart without its templates' rows.</summary>
    public class OrderCar
    {
        [Fact]
        public void OrderCarAddsProductsAndRemovesTheSelected()
        {
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Product\nwait 2\n" +
                "tap ProductView(Clone)/Products/List/Item/_tag\ntap ProductView(Clone)/Products/List/Item#2/_tag\nwait 1\n" +
                "tap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/Members/Function/OrderCar\nwait 2\n" +
                "tap OrderCar(Clone)/Products/List/Item#2/_icon\ntap OrderCar(Clone)/_clear\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 1\nscreen");
            Assert.Equal(new[] { "灰色仿古砖" }, app.Screen().Where(l => l.Contains("/List/Item") && l.Contains("/_name: ")).Select(l => l.Split(": ")[1]));
            Assert.Equal("0", ScreenLabels.Label(app, "OrderCar(Clone)/_selected"));
        }

        [Fact]
        public void OrderCarWithNothingSelectedNeitherDeletesNorOrders()
        {
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Product\nwait 2\ntap ProductView(Clone)/Products/List/Item/_tag\nwait 1\n" +
                "tap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/Members/Function/OrderCar\nwait 2\ntap OrderCar(Clone)/Products/List/Item/_icon\n" +
                "tap OrderCar(Clone)/_clear\nwait 1\nscreen\ntap TitleBtn(Clone)/Yes\nwait 1\ntap OrderCar(Clone)/_order\nwait 1\nscreen");
            Assert.Contains("label TitleBtn(Clone)/_title: 请勾选要删除的产品", app.Screen(0));
            Assert.Equal("您还没有选中任何生成订单的产品!", ScreenLabels.Label(app, 1, "Prompt(Clone)/_content"));
            Assert.Contains("label OrderCar(Clone)/Products/List/Item/_name: 米黄仿古砖", app.Screen(1));
        }

        [Fact]
        public void TheOrderCarIsKeptInTheAccountsFolderOverASignOut()
        {
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Product\nwait 2\ntap ProductView(Clone)/Products/List/Item#3/_tag\nwait 1\n" +
                "tap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/Members/Info/Personal\nwait 1\ntap My_Personal(Clone)/Quit\nwait 2");
            Assert.Contains("\"id\":\"3\"", File.ReadAllText(Path.Combine(app.DataDir, "User", "13800000000", "Data", "LocalOrderCar.json")));
            // Started again: the guide, seen once, no longer shows.
            app = App.Run(SignInScripts.SignIn.Replace("tap GuidePanel/Root/Page3/Finish\n", "") + "tap My(Clone)/Members/Function/OrderCar\nwait 2\nscreen", false, app.DataDir);
            Assert.Equal("白色抛光砖", ScreenLabels.Label(app, -1, "OrderCar(Clone)/Products/List/Item/_name"));
        }

        // The iPad order car shows none of the templates its panels copy.
        [Fact]
        public void TheIpadCartShowsNoTemplateRows()
        {
            App app = App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/OrderCar\nwait 1\nscreen", ipad: true);
            Assert.Contains("view CartView(Clone)", app.Screen());
            Assert.DoesNotContain(app.Screen(), l => l.Contains("CartView(Clone)/Item/") || l.Contains("CartView(Clone)/Quotation/Item") || l.Contains("CartView(Clone)/Clients/Item"));
        }
    }
}
