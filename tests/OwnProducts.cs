using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>An own product added from the phone (job 7) by a newly registered shop, located at its first start and with its password changed, its picture picked from the album, and a cropped picture kept at the frame's size.</summary>
    public class OwnProducts
    {
        static string Lines(params string[] taps) { return string.Join("\n", taps) + "\n"; }

        [Fact]
        public void ANewShopIsLocatedItsPasswordChangedAndAProductAddedWithAnAlbumPicture()
        {
            string dataDir = Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
            File.WriteAllText(Path.Combine(dataDir, "location.json"), "{\"error_code\":161,\"latitude\":30.27,\"lontitude\":120.15,\"radius\":40.0," +
                "\"netWorkInfo\":{\"address\":\"浙江省杭州市西湖区示例路1号\",\"province\":\"浙江省\",\"city\":\"杭州市\",\"district\":\"西湖区\",\"street\":\"示例路\",\"street_number\":\"1号\"}}");
            Pictures.Picture(dataDir);
            const string ap = "AddProduct(Clone)/";
            // The choice panels' rows, directly under each panel or under its _root.
            App app = App.Run("wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\ntap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Register\nwait 0.5\n"
                + "type GetVerificationCode(Clone)/Phone 13900001801\ntap GetVerificationCode(Clone)/GetCode\nwait 1.5\n"
                + "type ConfirmVerificationCode(Clone)/Code/Input 123456\ntap ConfirmVerificationCode(Clone)/Affirm\nwait 1.5\n"
                + "type My_RegisterPerfectInfo(Clone)/User device1801\ntype My_RegisterPerfectInfo(Clone)/Password abc12345\ntap My_RegisterPerfectInfo(Clone)/Affirm\nwait 2\n"
                + "type My_Login(Clone)/Account device1801\ntype My_Login(Clone)/Password abc12345\ntap My_Login(Clone)/Login\nwait 3\n"
                + "tap My(Clone)/Members/Info/Personal\nwait 1\ntap My_Personal(Clone)/SetPassword\nwait 1.5\n"
                + "type ConfirmVerificationCode(Clone)/Code/Input 123456\ntap ConfirmVerificationCode(Clone)/Affirm\nwait 1.5\n"
                + "type ChangePassword(Clone)/Password abc54321\ntype ChangePassword(Clone)/PasswordAgain abc54321\ntap ChangePassword(Clone)/Confirm\nwait 1.5\n"
                + "tap TitleBtn(Clone)/Yes\nwait 1\ntap ViewExchange(Clone)/Product\nwait 1.5\ntap ProductView(Clone)/AddProduct\nwait 1.5\n"
                + "tap " + ap + "_addProduct\nwait 1\ntype " + ap + "_name 自选釉面砖\ntap " + ap + "_openCatagory\nwait 1.5\n"
                + Lines("tap " + ap + "Category/Scroll/Items/Item(Clone)/_openChild", "tap " + ap + "Category/_root/Scroll/Items/Item(Clone)/_openChild", "wait 1.5",
                    "tap " + ap + "Category/Scroll/Items/Item(Clone)/_selectQuan", "tap " + ap + "Category/_root/Scroll/Items/Item(Clone)/_select/_selectQuan", "wait 0.5",
                    "tap " + ap + "Category/_confirm", "tap " + ap + "Category/_root/_confirm", "wait 1", "tap " + ap + "_openSize", "wait 1",
                    "tap " + ap + "Size/Items/Item(Clone)#4", "tap " + ap + "Size/_root/Items/Item(Clone)#4", "wait 1", "tap " + ap + "_openUse", "wait 1",
                    "tap " + ap + "Use/Items/Item(Clone)", "tap " + ap + "Use/_root/Items/Item(Clone)", "wait 1")
                + "type " + ap + "_price 88\ntap " + ap + "Publish\nwait 3\nscreen", dataDir: dataDir);
            // Located at the first start from the device's location.json.
            Assert.Contains(ServerTables.RowsAsText("reports"), r => r["kind"] == "location_record" && r["location"] == "浙江省杭州市");
            // The password changed, and the calls after it were still the signed-in account's: the product is its store's.
            var account = ServerTables.RowsAsText("accounts").Single(r => r["username"] == "device1801");
            Assert.Equal("081ca43478f1f653705358a84843cc6f", account["password"]);
            Assert.Contains("label TitleBtns(Clone)/_title: 产品发布成功", app.Screen());
            var product = ServerTables.RowsAsText("goods").Single(r => r["name"] == "自选釉面砖");
            Assert.Equal((account["store_id"], "600", "88"), (product["_store"], product["horizontal"], product["price"]));
            // Its picture is the one picked from the album.
            Assert.Equal((16, 8), Pictures.Size("files/products/" + product["image_name"]));
        }

        // The crop frame's handles stand at its corners, so the cropped album picture keeps the framed part.
        [Fact]
        public void ACroppedAlbumPictureKeepsItsFramedPart()
        {
            string dataDir = Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-" + System.Guid.NewGuid().ToString("N"));
            Pictures.Picture(dataDir);
            const string ap = "AddProduct(Clone)/";
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Product\nwait 1.5\ntap ProductView(Clone)/AddProduct\nwait 1.5\n"
                + Lines("tap " + ap + "_addProduct", "wait 1", "tap " + ap + "_prodImage", "wait 1", "tap ClipImagePanel(Clone)/_confirm", "wait 1",
                    "type " + ap + "_name 裁剪釉面砖", "tap " + ap + "_openCatagory", "wait 1.5", "tap " + ap + "Category/_root/Scroll/Items/Item(Clone)/_openChild",
                    "wait 1.5", "tap " + ap + "Category/_root/Scroll/Items/Item(Clone)/_select/_selectQuan", "tap " + ap + "Category/_root/_confirm", "wait 1",
                    "tap " + ap + "_openSize", "wait 1", "tap " + ap + "Size/_root/Items/Item(Clone)#4", "wait 1", "tap " + ap + "_openUse", "wait 1",
                    "tap " + ap + "Use/_root/Items/Item(Clone)", "wait 1", "type " + ap + "_price 66", "tap " + ap + "Publish", "wait 3"), dataDir: dataDir);
            var product = ServerTables.RowsAsText("goods").Single(r => r["name"] == "裁剪釉面砖");
            // The 16 x 8 frame on the phone's 1920 pixels high screen, whose UI is 2001 high.
            Assert.Equal((15, 7), Pictures.Size("files/products/" + product["image_name"]));
        }
    }
}
