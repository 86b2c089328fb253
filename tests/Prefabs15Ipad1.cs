using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>Issue 15 on the iPad: My's screens and the panorama view run on complete prefabs, for a shop of their own.</summary>
    public class Prefabs15Ipad1
    {
        // A new shop owner by the register calls (its own store, so its orders and customers are its own); the app sends the password's MD5.
        static string SignIn(string user, string phone)
        {
            using var http = new HttpClient();
            string md5 = System.Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("abc12345"))).ToLowerInvariant();
            foreach (string call in new[] { "verification_code {\"phone_number\":\"P\"}", "verification_code_check {\"phone_number\":\"P\",\"verification_code\":\"123456\"}",
                "register_save {\"mobile_phone\":\"P\",\"username\":\"U\",\"password\":\"M\"}" })
            {
                string[] p = call.Split(' ', 2);
                var body = new StringContent(p[1].Replace("P", phone).Replace("U", user).Replace("M", md5), Encoding.UTF8, "application/json");
                Assert.Contains("\"errcode\":0", http.PostAsync(Server.Url + "/tileapp/v1/" + p[0], body).Result.Content.ReadAsStringAsync().Result);
            }
            return "wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\ntap My(Clone)/LoginRegister/Login\nwait 0.5\n"
                + "type LoginView(Clone)/Account " + user + "\ntype LoginView(Clone)/Password abc12345\ntap LoginView(Clone)/Login\nwait 3\n";
        }

        [Fact]
        public void Job16To23_AFavouriteCustomersInfoSavesWholeEachPurchaseOrdersWhatWasChosenAndTheCalculatorsCountTiles()
        {
            App app = App.Run(SignIn("ipad15a", "13900015011")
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
            string store = JobTests1.Rows("accounts").Single(a => a["username"] == "ipad15a")["store_id"];
            var guest = JobTests1.Rows("guests").Single(g => g["_store"] == store);
            Assert.Equal(("收藏客户", "13912345678", "True", "上海路1号", "已收藏"), (guest["name"], guest["mobile_phone"], guest["is_favorited"], guest["address"], guest["remark"]));
            // Each purchase orders the package, count and pay way chosen.
            var orders = JobTests1.Rows("orders").Where(o => o["_store"] == store).Select(o => string.Join(" ", o["service_type"], o["grade_id"], o["product_number"], o["total_price"], o["pay_code"]));
            Assert.Equal(new[] { "upgrade_grade 3 1 3980 wxpay", "buy_maintain 1 2 1000 alipay", "buy_seller 0 3 900 wxpay", "buy_pano 0 12 120 alipay" }, orders);
            // 20 m² of 0.36 m² tiles with 10 % loss: 62 tiles, written into the row's count.
            Assert.Contains("input CartView(Clone)/Quotation/Root/Scroll/Items/Item/countInput: 62", app.Screen());
        }

        [Fact]
        public void Job11And12_APanoramasProductsAndQrCodeShowAndTheCodeIsSavedAndPrinted()
        {
            App app = App.Run(SignIn("ipad15b", "13900015012")
                + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Cover\nwait 1.5\ntap SceneCardCoverView(Clone)/Covers/Item\nwait 1.5\n"
                + "tap RecommendSceneView(Clone)/Scenes/Item1\nwait 2.5\ntap SceneView(Clone)/Products/Scroll/List/Item\nwait 1\ntap Floor_1\nwait 2\nscreen\n"
                + "tap SceneView(Clone)/Functions/_save\nwait 1\ntype TitleInputContentBtns(Clone)/_input 全景二维码\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap SceneView(Clone)/_share\nwait 1\ntap SceneView(Clone)/ShareTo/Root/WeChat\nwait 1\ntap SceneView(Clone)/QrCode/Root/Preview\nwait 3\n"
                + "tap FullshotView(Clone)/Menu/Buttons/Details\nwait 1\nscreen\ntap FullshotView(Clone)/Materials/_close\nwait 1\n"
                + "tap FullshotView(Clone)/Menu/Buttons/QRCode\nwait 3\nscreen\ntap FullshotView(Clone)/ShowQRCode/Root/Save\nwait 0.5\ntap TitleBtns(Clone)/Yes\nwait 1\n"
                + "tap FullshotView(Clone)/ShowQRCode/Root/Print\nwait 2\nscreen\ntap FullshotView(Clone)/PrintPanel/Root/Back\nwait 2\nscreen", ipad: true);
            // The product the floor was paved with is listed in the panorama's products.
            string product = app.Screen(0).Single(l => l.StartsWith("label SceneView(Clone)/Products/Scroll/List/Item/_name: ")).Split(": ")[1];
            Assert.Contains("label FullshotView(Clone)/Materials/Scroll/Grid/Product(Clone)/_name: " + product, app.Screen(1));
            // The QR code shows over the panorama in place of its menu, is saved to the album, and printed; back from print, the menu returns.
            Assert.Contains("button FullshotView(Clone)/ShowQRCode/Root/Print", app.Screen(2));
            Assert.DoesNotContain("button FullshotView(Clone)/Menu/Buttons/QRCode", app.Screen(2));
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(app.DataDir, "Gallery")));
            Assert.Contains("button FullshotView(Clone)/PrintPanel/Root/Back", app.Screen(3));
            Assert.Contains("button FullshotView(Clone)/Menu/Buttons/QRCode", app.Screen(4));
        }
    }
}
