using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 15 to 27 of JOBS.md, each run as a user runs it.</summary>
    public class Jobs15To27
    {
        // The phone start past the guide, signed in as the store owner on the My screen.
        internal const string SignIn = "wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\ntap ViewExchange(Clone)/My\nwait 1\n" +
            "tap My(Clone)/Tourists/Logo/Login\nwait 1\ntype My_Login(Clone)/Account demo\ntype My_Login(Clone)/Password 123456\n" +
            "tap My_Login(Clone)/Login\nwait 3\n";

        // The same as the tryout account, which is asked at sign-in to accept an experience store's invitation.
        static readonly string SignInTrial = SignIn.Replace("Account demo", "Account trial");

        // The calculator of the My screen, not signed in, for a 3 x 4 m room and 600 x 600 mm tiles.
        internal const string Calculator = "wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\ntap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/_calculator\nwait 1\n" +
            "type Calculator(Clone)/_length 3\ntype Calculator(Clone)/_width 4\ntype Calculator(Clone)/_productW 600\ntype Calculator(Clone)/_productH 600\n";

        /// <summary>The rows the server keeps in one of its JSON files.</summary>
        internal static JsonElement[] Rows(string table) { return JsonDocument.Parse(File.ReadAllText(Path.Combine(Server.Data, table + ".json"))).RootElement.EnumerateArray().ToArray(); }
        internal static string S(JsonElement row, string key) { return row.TryGetProperty(key, out JsonElement v) ? v.ToString() : null; }

        static string Label(App app, string path) { return app.Screen().First(l => l.StartsWith("label " + path + ": ")).Substring(path.Length + 8); }

        [Fact]
        public void OrderCarAddsProductsAndRemovesTheSelected()
        {
            App app = App.Run(SignIn + "tap ViewExchange(Clone)/Product\nwait 2\n" +
                "tap ProductView(Clone)/Products/List/Item/_tag\ntap ProductView(Clone)/Products/List/Item#2/_tag\nwait 1\n" +
                "tap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/Members/Function/OrderCar\nwait 2\n" +
                "tap OrderCar(Clone)/Products/List/Item#2/_icon\ntap OrderCar(Clone)/_clear\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 1\nscreen");
            Assert.Equal(new[] { "灰色仿古砖" }, app.Screen().Where(l => l.Contains("/List/Item") && l.Contains("/_name: ")).Select(l => l.Split(": ")[1]));
            Assert.Equal("0", Label(app, "OrderCar(Clone)/_selected"));
        }

        [Fact]
        public void CustomersAreAddedEditedAndDeletedOnTheServer()
        {
            App.Run(SignIn + "tap My(Clone)/Members/Function/Guest\nwait 2\ntap Guest(Clone)/_addGuest\nwait 1\n" +
                "type GuestAdd(Clone)/Name 林一\ntype GuestAdd(Clone)/Phone 13911110001\ntap GuestAdd(Clone)/Confirm\nwait 2\ntap TitleContentBtns(Clone)/Yes\n" +
                "type GuestAdd(Clone)/Name 林二\ntype GuestAdd(Clone)/Phone 13911110002\ntap GuestAdd(Clone)/Confirm\nwait 2\ntap TitleContentBtns(Clone)/No\nwait 2\n" +
                "tap Guest(Clone)/Guests/List/Item\nwait 2\ntype GuestDetails(Clone)/_addressInput 佛山市顺德区\ntap GuestDetails(Clone)/_save\nwait 2\n" +
                "tap Guest(Clone)/Guests/List/Item#2\nwait 2\ntap GuestDetails(Clone)/_delete\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 2");
            string guests = File.ReadAllText(Path.Combine(Server.Data, "guests.json"));
            Assert.DoesNotContain("13911110001", guests);
            Assert.Equal("佛山市顺德区", Rows("guests").First(g => S(g, "mobile_phone") == "13911110002").GetProperty("address").GetString());
        }

        [Fact]
        public void ShopInfoIsEditedAndSaved()
        {
            App.Run(SignInTrial + "tap TitleIconContentBtns(Clone)/No\nwait 2\ntap My(Clone)/Members/Info/ShopSet\nwait 2\ntap My_ShopSet(Clone)/_info\nwait 2\n" +
                "tap My_SetShopInfo(Clone)/_name\nwait 1\ntype TitleInputContentBtns(Clone)/_input 新店名\ntap TitleInputContentBtns(Clone)/Yes\nwait 1\n" +
                "tap My_SetShopInfo(Clone)/_save\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3");
            Assert.Equal("新店名", S(Rows("stores").Single(r => S(r, "id") == "3"), "name"));
        }

        [Fact]
        public void ATryoutAccountAcceptsTheExperienceStoreInvitationAtSignIn()
        {
            App app = App.Run(SignInTrial + "screen\ntap TitleIconContentBtns(Clone)/Yes\nwait 3\nscreen");
            Assert.Contains("label TitleIconContentBtns(Clone)/_title: 是否接受体验店·北区对您发出的邀请体验?", app.Screen(0));
            Assert.Equal("体验店·北区", Label(app, "My(Clone)/_name"));
            Assert.Equal("1", S(Rows("accounts").Single(r => S(r, "username") == "trial"), "experience_store_id"));
        }

        // On the iPad the store list closes its loading once it has come; the store left and accepted again is the one in use
        // (and is left at the end, as the other jobs find it).
        [Fact]
        public void TheIpadExperienceStoreListClosesItsLoadingAndAStoreLeftAndAcceptedAgainIsInUse()
        {
            const string row = "ExperienceStoreView(Clone)/Scroll/Stores/Store(Clone)/";
            App app = App.Run(Slips16.IpadSignIn.Replace("Account demo", "Account trial") + "tap TitleIconContentBtns(Clone)/Yes\nwait 3\n"
                + "tap My(Clone)/_experienceShop\nwait 2\nscreen\ntap " + row + "Button\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3\n"
                + "tap " + row + "Button\nwait 3\nscreen\ntap TitleBtn(Clone)/Yes\nwait 0.5\ntap " + row + "Button\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3", ipad: true);
            Assert.Contains("label " + row + "Button: 退出", app.Screen(0));
            Assert.DoesNotContain(app.Screen(0), l => l.StartsWith("view Loading"));
            Assert.Contains("label " + row + "_tag: 体验中", app.Screen(1));
            Assert.Contains("label " + row + "Button: 退出", app.Screen(1));
        }

        [Fact]
        public void BuyingAnUpgradeLeavesAnUnpaidOrder()
        {
            // A tryout account is offered the upgrade packages.
            App app = App.Run(SignInTrial + "tap TitleIconContentBtns(Clone)/No\nwait 2\ntap My(Clone)/Members/Function/Buy\nwait 1\ntap My_BuyService(Clone)/VipPackage\nwait 2\n" +
                "tap My_BuyPackage(Clone)/Package#2\ntap My_BuyPackage(Clone)/_goPay\nwait 3\nscreen");
            JsonElement order = Rows("orders").Single(o => S(o, "_store") == "3" && S(o, "service_type") == "upgrade_grade");
            Assert.Equal(("2000", "1", "wxpay"), (S(order, "total_price"), S(order, "state"), S(order, "pay_code")));
            Assert.Equal("1", S(Rows("accounts").First(a => S(a, "username") == "trial"), "grade_id"));
            Assert.DoesNotContain(app.Screen(), l => l.StartsWith("view My_BuySuccess"));
        }

        [Fact]
        public void PersonalCentreShowsTheAccountEndDate()
        {
            App app = App.Run(SignIn + "tap My(Clone)/Members/Info/Personal\nwait 2\nscreen");
            Assert.Equal("demo", Label(app, "My_Personal(Clone)/_name"));
            Assert.Equal("到期日：  2031-01-01", Label(app, "My_Personal(Clone)/_time"));
        }

        [Fact]
        public void HelpListsByCategoryFoundListsTheNewsAboutShowsTheVersion()
        {
            App app = App.Run(SignIn + "tap My(Clone)/_help\nwait 2\nscreen\ntap help(Clone)/Categories/Category(Clone)#2\nwait 2\nscreen\n" +
                "tap help(Clone)/_back\nwait 1\ntap My(Clone)/_found\nwait 2\nscreen\ntap Found(Clone)/_back\nwait 1\ntap My(Clone)/_abount\nwait 1\nscreen");
            Assert.Equal("如何铺砖", app.Screen(0).Single(l => l.StartsWith("label help(Clone)/Helps/List/Item/_name: ")).Split(": ")[1]);
            // The common questions (category 6) show as FAQ rows in place of the list.
            Assert.Contains("label help(Clone)/Helps/Faqs/Faq(Clone)/_text: 如何添加客户", app.Screen(1));
            Assert.DoesNotContain(app.Screen(1), l => l.StartsWith("label help(Clone)/Helps/List/"));
            Assert.Contains("label Found(Clone)/News/List/Item/_name: 本季新品仿古砖", app.Screen(2));
            Assert.Equal("v1.0.0", Label(app, "About(Clone)/_version"));
        }

        [Fact]
        public void CalculatorCountsTilesAndCost()
        {
            App app = App.Run(Calculator + "type Calculator(Clone)/_attrition 10\ntype Calculator(Clone)/_price 12.5\nscreen");
            Assert.Equal(("37", "462.5"), (Label(app, "Calculator(Clone)/_use"), Label(app, "Calculator(Clone)/_case")));
        }

        [Fact]
        public void ANewerVersionOnTheServerOffersAnUpdate()
        {
            List<string> screen = NewerVersionServer.Run("wait 4\nscreen");
            Assert.Contains("label TitleContentBtns(Clone)/_title: 发现新版本", screen);
            Assert.Contains("label TitleContentBtns(Clone)/_content: 1.2.0版", screen);
            Assert.DoesNotContain(App.Run("wait 4\nscreen").Screen(), l => l.Contains("发现新版本"));
        }
    }
}
