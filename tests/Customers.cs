using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Customers (job 16): added, edited and deleted on the phone and the iPad, the form's refusals, the sex kept; an iPad shop's favourite customer, purchases and calculators.</summary>
    public class Customers
    {
        [Fact]
        public void CustomersAreAddedEditedAndDeletedOnTheServer()
        {
            App.Run(SignInScripts.SignIn + "tap My(Clone)/Members/Function/Guest\nwait 2\ntap Guest(Clone)/_addGuest\nwait 1\n" +
                "type GuestAdd(Clone)/Name 林一\ntype GuestAdd(Clone)/Phone 13911110001\ntap GuestAdd(Clone)/Confirm\nwait 2\ntap TitleContentBtns(Clone)/Yes\n" +
                "type GuestAdd(Clone)/Name 林二\ntype GuestAdd(Clone)/Phone 13911110002\ntap GuestAdd(Clone)/Confirm\nwait 2\ntap TitleContentBtns(Clone)/No\nwait 2\n" +
                "tap Guest(Clone)/Guests/List/Item\nwait 2\ntype GuestDetails(Clone)/_addressInput 佛山市顺德区\ntap GuestDetails(Clone)/_save\nwait 2\n" +
                "tap Guest(Clone)/Guests/List/Item#2\nwait 2\ntap GuestDetails(Clone)/_delete\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 2");
            string guests = File.ReadAllText(Path.Combine(Server.Data, "guests.json"));
            Assert.DoesNotContain("13911110001", guests);
            Assert.Equal("佛山市顺德区", ServerTables.Rows("guests").First(g => ServerTables.S(g, "mobile_phone") == "13911110002").GetProperty("address").GetString());
        }

        [Fact]
        public void TheCustomerFormStopsAtAMissingNameAndAWrongPhone()
        {
            App app = App.Run(SignInScripts.SignIn + "tap My(Clone)/Members/Function/Guest\nwait 2\ntap Guest(Clone)/_addGuest\nwait 1\n" +
                "type GuestAdd(Clone)/Phone 13911110009\ntap GuestAdd(Clone)/Confirm\nscreen\nwait 3\n" +
                "type GuestAdd(Clone)/Name 林三\ntype GuestAdd(Clone)/Phone 1391111000\ntap GuestAdd(Clone)/Confirm\nscreen\nwait 3\n" +
                "type GuestAdd(Clone)/Phone 12911110009\ntap GuestAdd(Clone)/Confirm\nscreen\nwait 1");
            Assert.Equal(new[] { "请输入客户姓名！", "请输入11位数的手机号码！", "请输入正确的手机号码！" }, new[] { 0, 1, 2 }.Select(n => ScreenLabels.Label(app, n, "Prompt(Clone)/_content")));
            Assert.DoesNotContain(ServerTables.Rows("guests"), g => ServerTables.S(g, "name") == "林三");
        }

        static string Sex(string phone) { return ServerTables.RowsAsText("guests").Single(g => g["mobile_phone"] == phone)["sex"]; }

        // Editing a customer keeps the sex, on the phone and on the iPad, where a sex tapped is the one sent and kept.
        [Fact]
        public void EditingACustomerKeepsOrSetsTheSex()
        {
            App.Run(SignInScripts.SignIn + "tap My(Clone)/Members/Function/Guest\nwait 2\ntap Guest(Clone)/_addGuest\nwait 1\n"
                + "type GuestAdd(Clone)/Name 孙女士\ntype GuestAdd(Clone)/Phone 13916160012\ntap GuestAdd(Clone)/Girl\ntap GuestAdd(Clone)/Confirm\nwait 2\n"
                + "tap TitleContentBtns(Clone)/No\nwait 2\ntap Guest(Clone)/Guests/List/Item\nwait 2\n"
                + "type GuestDetails(Clone)/_addressInput 南海区\ntap GuestDetails(Clone)/_save\nwait 2");
            Assert.Equal("2", Sex("13916160012"));

            const string open = "tap MyGuestView(Clone)/Guests/List/Item\nwait 2\n";
            App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_guest\nwait 2\ntap MyGuestView(Clone)/_addGuest\nwait 1.5\ntype AddGuestView(Clone)/_name 赵女士\n"
                + "type AddGuestView(Clone)/_phone 13916160013\ntap AddGuestView(Clone)/_girl\ntap AddGuestView(Clone)/_sure\nwait 3\ntap TitleBtns(Clone)/No\nwait 2\n"
                + open + "tap GuestInfoView(Clone)/_man\ntap GuestInfoView(Clone)/_save\nwait 3\n"
                + open + "type GuestInfoView(Clone)/_addressInput 顺德区\ntap GuestInfoView(Clone)/_save\nwait 3", ipad: true);
            var row = ServerTables.RowsAsText("guests").Single(g => g["mobile_phone"] == "13916160013");
            Assert.Equal(("顺德区", "1"), (row["address"], row["sex"]));
        }

        [Fact]
        public void Job16To23_AFavouriteCustomersInfoSavesWholeEachPurchaseOrdersWhatWasChosenAndTheCalculatorsCountTiles()
        {
            App app = App.Run(NewShopOwners.SignIn("ipad15a", "13900015011")
                + "tap My(Clone)/_calculator\nwait 1\ntype CalculatorView(Clone)/_length 3\ntype CalculatorView(Clone)/_width 4\ntype CalculatorView(Clone)/_productW 600\n"
                + "type CalculatorView(Clone)/_productH 600\ntype CalculatorView(Clone)/_attrition 10\ntype CalculatorView(Clone)/_price 12.5\nscreen\n"
                // A customer added, favourited in its info and saved; opened again, its note changed and saved.
                + "tap My(Clone)/_guest\nwait 2\ntap MyGuestView(Clone)/_addGuest\nwait 1\ntype AddGuestView(Clone)/_name 收藏客户\ntype AddGuestView(Clone)/_phone 13912345678\n"
                + "tap AddGuestView(Clone)/_girl\ntype AddGuestView(Clone)/_address 上海路1号\ntap AddGuestView(Clone)/_sure\nwait 1\ntap TitleBtns(Clone)/No\nwait 1.5\n"
                + "tap MyGuestView(Clone)/Guests/List/Item\nwait 1\ntap GuestInfoView(Clone)/_favorite\ntap GuestInfoView(Clone)/_save\nwait 2\n"
                + "tap MyGuestView(Clone)/Guests/List/Item\nwait 1\nscreen\ntype GuestInfoView(Clone)/_noteInput 已收藏\ntap GuestInfoView(Clone)/_confirm\nwait 2\n"
                // A package, a renewal, sub-accounts and panorama slots, each with its count and pay choice.
                + "tap My(Clone)/_buyService\nwait 2\ntap BuyServiceView(Clone)/Vip\nwait 1\ntap VIPPackageView(Clone)/Packages/Package2\ntap VIPPackageView(Clone)/WeChat\n"
                + "tap VIPPackageView(Clone)/_goPay\nwait 1\ntap VIPPackageView(Clone)/_back\nwait 1\n"
                + "tap BuyServiceView(Clone)/Renewal\nwait 1\ntap RenewalView(Clone)/Num/Add\ntap RenewalView(Clone)/Alipay\ntap RenewalView(Clone)/_pay\nwait 1\ntap RenewalView(Clone)/_back\nwait 1\n"
                + "tap BuyServiceView(Clone)/ChildAccount\nwait 1\nenter BuySubaccountView(Clone)/Count/Num 3\ntap BuySubaccountView(Clone)/Wechat\ntap BuySubaccountView(Clone)/_pay\nwait 1\n"
                + "tap BuySubaccountView(Clone)/_back\nwait 1\ntap BuyServiceView(Clone)/Postion\nwait 1\ntap BuyFullViewPosView(Clone)/Count/Add\ntap BuyFullViewPosView(Clone)/Count/Add\n"
                + "tap BuyFullViewPosView(Clone)/Alipay\ntap BuyFullViewPosView(Clone)/_pay\nwait 1\n"
                // A product into the order car, its quotation, and the row's tile count from the calculator beside it.
                + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Product\nwait 2\ntap ProductView(Clone)/Products/List/Item/Tag\nwait 1\n"
                + "tap ProductView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/OrderCar\nwait 1\ntap CartView(Clone)/Root/Create\nwait 1\n"
                + "tap CartView(Clone)/Quotation/Root/Scroll/Items/Item/counterBtn\nwait 0.5\ntype CartView(Clone)/Compute/Root/Area 20\ntype CartView(Clone)/Compute/Root/Loss 10\n"
                + "tap CartView(Clone)/Compute/Root/Sure\nwait 0.5\nscreen", ipad: true);
            // 3 m × 4 m of 600 × 600 tiles with 10 % wastage: 37 tiles, at 12.5 each 462.5.
            Assert.Contains("label CalculatorView(Clone)/_use: 37", app.Screen(0));
            Assert.Contains("label CalculatorView(Clone)/_case: 462.5", app.Screen(0));
            // The favourite customer's info opens filled, and its saves keep it whole.
            Assert.Contains("label GuestInfoView(Clone)/_name: 收藏客户", app.Screen(1));
            Assert.Contains("input GuestInfoView(Clone)/_addressInput: 上海路1号", app.Screen(1));
            string store = ServerTables.RowsAsText("accounts").Single(a => a["username"] == "ipad15a")["store_id"];
            var guest = ServerTables.RowsAsText("guests").Single(g => g["_store"] == store);
            Assert.Equal(("收藏客户", "13912345678", "True", "上海路1号", "已收藏"), (guest["name"], guest["mobile_phone"], guest["is_favorited"], guest["address"], guest["remark"]));
            // Each purchase orders the package, count and pay way chosen.
            var orders = ServerTables.RowsAsText("orders").Where(o => o["_store"] == store).Select(o => string.Join(" ", o["service_type"], o["grade_id"], o["product_number"], o["total_price"], o["pay_code"]));
            Assert.Equal(new[] { "upgrade_grade 3 1 3980 wxpay", "buy_maintain 1 2 1000 alipay", "buy_seller 0 3 900 wxpay", "buy_pano 0 12 120 alipay" }, orders);
            // 20 m² of 0.36 m² tiles with 10 % loss: 62 tiles, written into the row's count.
            Assert.Contains("input CartView(Clone)/Quotation/Root/Scroll/Items/Item/countInput: 62", app.Screen());
        }
    }
}
