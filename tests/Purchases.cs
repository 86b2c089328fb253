using System.Linq;
using System.Text.Json;
using com.sytelor;
using Xunit;

namespace Tests
{
    /// <summary>Purchases (job 19): an upgrade, renewal and panorama slots ordered and left unpaid, a second order for a pending service refused (on the iPad with its reason), the iPad's four packages, the pay amount in fen, and no purchase records shown as no rows.</summary>
    public class Purchases
    {
        [Fact]
        public void BuyingAnUpgradeLeavesAnUnpaidOrder()
        {
            // A tryout account is offered the upgrade packages.
            App app = App.Run(SignInScripts.SignInTrial + "tap TitleIconContentBtns(Clone)/No\nwait 2\ntap My(Clone)/Members/Function/Buy\nwait 1\ntap My_BuyService(Clone)/VipPackage\nwait 2\n" +
                "tap My_BuyPackage(Clone)/Package#2\ntap My_BuyPackage(Clone)/_goPay\nwait 3\nscreen");
            JsonElement order = ServerTables.Rows("orders").Single(o => ServerTables.S(o, "_store") == "3" && ServerTables.S(o, "service_type") == "upgrade_grade");
            Assert.Equal(("2000", "1", "wxpay"), (ServerTables.S(order, "total_price"), ServerTables.S(order, "state"), ServerTables.S(order, "pay_code")));
            Assert.Equal("1", ServerTables.S(ServerTables.Rows("accounts").First(a => ServerTables.S(a, "username") == "trial"), "grade_id"));
            Assert.DoesNotContain(app.Screen(), l => l.StartsWith("view My_BuySuccess"));
        }

        [Fact]
        public void ASecondOrderForAPendingServiceIsRefusedAndOffersThePurchaseRecords()
        {
            App app = App.Run(SignInScripts.SignIn + "tap My(Clone)/Members/Function/Buy\nwait 1\ntap My_BuyService(Clone)/VipPackage\nwait 2\n" +
                "tap My_BuyPackage(Clone)/Package#2\ntap My_BuyPackage(Clone)/_goPay\nwait 3\ntap My_BuyPackage(Clone)/_goPay\nwait 3\nscreen");
            Assert.Contains("label TitleBtns(Clone)/Yes/Label: 去处理", app.Screen());
            Assert.Single(ServerTables.Rows("orders"), o => ServerTables.S(o, "_store") == "1" && ServerTables.S(o, "service_type") == "store_grade");
        }

        [Fact]
        public void Job19_BuyingPanoramaSlotsOrdersTheCountTypedAndStepped()
        {
            // A newly registered store owner, so that no pending order of the demo store stands in the way.
            App app = App.Run("wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\ntap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/Tourists/Logo/Register\nwait 1\n" +
                "type GetVerificationCode(Clone)/Phone 13900001502\ntap GetVerificationCode(Clone)/GetCode\nwait 1.5\n" +
                "type ConfirmVerificationCode(Clone)/Code/Input 123456\nwait 1.5\n" +
                "type My_RegisterPerfectInfo(Clone)/User pbuyer1502\ntype My_RegisterPerfectInfo(Clone)/Password abc12345\ntap My_RegisterPerfectInfo(Clone)/Affirm\nwait 2\n" +
                "type My_Login(Clone)/Account pbuyer1502\ntype My_Login(Clone)/Password abc12345\ntap My_Login(Clone)/Login\nwait 3\n" +
                "tap My(Clone)/Members/Function/Buy\nwait 2\ntap My_BuyService(Clone)/FullView\nwait 2\n" +
                "type My_BuyPostionSubaccount(Clone)/Num 25\ntap My_BuyPostionSubaccount(Clone)/Add\ntap My_BuyPostionSubaccount(Clone)/Wechat\n" +
                "tap My_BuyPostionSubaccount(Clone)/Pay\nwait 3\nscreen");
            Assert.Contains("label My_BuyPostionSubaccount(Clone)/All: ￥260", app.Screen());
            string store = ServerTables.RowsAsText("accounts").Single(a => a["username"] == "pbuyer1502")["store_id"];
            Assert.Contains(ServerTables.RowsAsText("orders"), o => o["_store"] == store && o["service_type"] == "buy_pano" && o["product_number"] == "26"
                && o["total_price"] == "260" && o["pay_code"] == "wxpay" && o["state"] == "1");
        }

        [Fact]
        public void Job19_RenewalCountsWithItsStepperAndOrdersThatMany()
        {
            const string num = "My_BuyRenew(Clone)/Num/";
            App app = App.Run(SignInScripts.SignIn + "screen\ntap My(Clone)/Members/Function/Buy\nwait 1\ntap My_BuyService(Clone)/Renew\nwait 2\n" +
                "tap " + num + "Add\ntap " + num + "Add\ntap " + num + "Add\ntap " + num + "Reduce\ntap My_BuyRenew(Clone)/Alipay\ntap My_BuyRenew(Clone)/_pay\nwait 3\nscreen");
            // The My header (AccountInfo) shows the end date that a renewal extends.
            Assert.Contains("label My(Clone)/Members/Info/Time: 到期日：2031-01-01", app.Screen(0));
            Assert.Contains("label My_BuyRenew(Clone)/All: ￥1500", app.Screen());
            Assert.Contains(ServerTables.RowsAsText("orders"), o => o["_store"] == "1" && o["service_type"] == "buy_maintain" && o["product_number"] == "3"
                && o["total_price"] == "1500" && o["pay_code"] == "alipay" && o["state"] == "1");
        }

        // With no purchase records (a fresh server's shop), the records screen of either layout shows no blank rows.
        [Fact]
        public void NoPurchaseRecordsShowNoBlankRowsOnEitherLayout()
        {
            Server.Launch("server-records-", null, out string url, out _);
            App phone = App.Run(SignInScripts.SignIn + "tap My(Clone)/Members/Function/Buy\nwait 2\ntap My_BuyService(Clone)/BuyRecord\nwait 2\nscreen", serverUrl: url);
            App ipad = App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_buyService\nwait 2\ntap BuyServiceView(Clone)/Record\nwait 2\nscreen", ipad: true, serverUrl: url);
            Assert.Contains("view My_BuyRecord(Clone)", phone.Screen());
            Assert.DoesNotContain(phone.Screen(), l => l.Contains("Records/List/Item"));
            Assert.Contains("view BuyRecordView(Clone)", ipad.Screen());
            Assert.DoesNotContain(ipad.Screen(), l => l.Contains("Records/List/Item"));
        }

        // iPad: the package screen fills its four tiles from the four grades, and the fourth is ordered.
        [Fact]
        public void TheIpadPackageScreenShowsFourGradesAndTheFourthIsOrdered()
        {
            const string view = "VIPPackageView(Clone)/";
            App app = App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_buyService\nwait 2\ntap BuyServiceView(Clone)/Vip\nwait 1\nscreen\n"
                + "tap " + view + "Packages/Package4\ntap " + view + "AliPay\ntap " + view + "_goPay\nwait 1\nscreen", ipad: true);
            Assert.Contains("label " + view + "Packages/Package3/_subaccount: 一年钻石会员", app.Screen(0));
            Assert.Contains("label " + view + "Packages/Package4/_subaccount: 一年至尊会员", app.Screen(0));
            Assert.Single(ServerTables.RowsAsText("orders"), o => o["_store"] == "1" && o["grade_id"] == "5" && o["pay_code"] == "alipay");
            // The 4:3 layout pays through the Android activity, which answers unpaid.
            Assert.Contains("label Prompt(Clone)/_content: 订单支付失败", app.Screen(1));
        }

        // iPad: a renewal ordered again while the first is unpaid is refused with the reason, and can be tried again.
        [Fact]
        public void AnIpadRenewalOrderedAgainIsRefusedWithTheReason()
        {
            App app = App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_buyService\nwait 2\ntap BuyServiceView(Clone)/Renewal\nwait 1\ntap RenewalView(Clone)/Alipay\n"
                + "tap RenewalView(Clone)/_pay\nwait 1.5\ntap RenewalView(Clone)/_pay\nwait 1.5\nscreen\ntap RenewalView(Clone)/_pay\nwait 1.5\nscreen", ipad: true);
            foreach (int n in new[] { 0, 1 })
                Assert.Contains("label Prompt(Clone)/_content: 您有一个相同服务的订单尚未处理，不能重复下单哦！", app.Screen(n));
        }

        // The amount handed to the pay SDK is the price in fen, also for a price with two decimals.
        [Fact]
        public void ThePayAmountIsThePriceInFen()
        {
            Assert.Equal(123456, new MealOrderListItem { total_price = "1234.56" }.GetPayPrice());
        }
    }
}
