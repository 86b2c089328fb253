using System.IO;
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

        [Fact]
        public void TheCustomerFormStopsAtAMissingNameAndAWrongPhone()
        {
            App app = App.Run(Jobs15To27.SignIn + "tap My(Clone)/Members/Function/Guest\nwait 2\ntap Guest(Clone)/_addGuest\nwait 1\n" +
                "type GuestAdd(Clone)/Phone 13911110009\ntap GuestAdd(Clone)/Confirm\nscreen\nwait 3\n" +
                "type GuestAdd(Clone)/Name 林三\ntype GuestAdd(Clone)/Phone 1391111000\ntap GuestAdd(Clone)/Confirm\nscreen\nwait 3\n" +
                "type GuestAdd(Clone)/Phone 12911110009\ntap GuestAdd(Clone)/Confirm\nscreen\nwait 1");
            Assert.Equal(new[] { "请输入客户姓名！", "请输入11位数的手机号码！", "请输入正确的手机号码！" }, new[] { 0, 1, 2 }.Select(n => Label(app, n, "Prompt(Clone)/_content")));
            Assert.DoesNotContain(Jobs15To27.Rows("guests"), g => Jobs15To27.S(g, "name") == "林三");
        }

        [Fact]
        public void OrderCarWithNothingSelectedNeitherDeletesNorOrders()
        {
            App app = App.Run(Jobs15To27.SignIn + "tap ViewExchange(Clone)/Product\nwait 2\ntap ProductView(Clone)/Products/List/Item/_tag\nwait 1\n" +
                "tap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/Members/Function/OrderCar\nwait 2\ntap OrderCar(Clone)/Products/List/Item/_icon\n" +
                "tap OrderCar(Clone)/_clear\nwait 1\nscreen\ntap TitleBtn(Clone)/Yes\nwait 1\ntap OrderCar(Clone)/_order\nwait 1\nscreen");
            Assert.Contains("label TitleBtn(Clone)/_title: 请勾选要删除的产品", app.Screen(0));
            Assert.Equal("您还没有选中任何生成订单的产品!", Label(app, 1, "Prompt(Clone)/_content"));
            Assert.Contains("label OrderCar(Clone)/Products/List/Item/_name: 米黄仿古砖", app.Screen(1));
        }

        [Fact]
        public void ASecondOrderForAPendingServiceIsRefusedAndOffersThePurchaseRecords()
        {
            App app = App.Run(Jobs15To27.SignIn + "tap My(Clone)/Members/Function/Buy\nwait 1\ntap My_BuyService(Clone)/VipPackage\nwait 2\n" +
                "tap My_BuyPackage(Clone)/Package#2\ntap My_BuyPackage(Clone)/_goPay\nwait 3\ntap My_BuyPackage(Clone)/_goPay\nwait 3\nscreen");
            Assert.Contains("label TitleBtns(Clone)/Yes/Label: 去处理", app.Screen());
            Assert.Single(Jobs15To27.Rows("orders"), o => Jobs15To27.S(o, "_store") == "1" && Jobs15To27.S(o, "service_type") == "store_grade");
        }

        [Fact]
        public void TheOrderCarIsKeptInTheAccountsFolderOverASignOut()
        {
            App app = App.Run(Jobs15To27.SignIn + "tap ViewExchange(Clone)/Product\nwait 2\ntap ProductView(Clone)/Products/List/Item#3/_tag\nwait 1\n" +
                "tap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/Members/Info/Personal\nwait 1\ntap My_Personal(Clone)/Quit\nwait 2");
            Assert.Contains("\"id\":\"3\"", File.ReadAllText(Path.Combine(app.DataDir, "User", "13800000000", "Data", "LocalOrderCar.json")));
            // Started again: the guide, seen once, no longer shows.
            app = App.Run(Jobs15To27.SignIn.Replace("tap GuidePanel/Root/Page3/Finish\n", "") + "tap My(Clone)/Members/Function/OrderCar\nwait 2\nscreen", false, app.DataDir);
            Assert.Equal("白色抛光砖", Label(app, -1, "OrderCar(Clone)/Products/List/Item/_name"));
        }
    }
}
