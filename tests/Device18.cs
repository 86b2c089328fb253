using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Issue 18: the Android device answers the app's native calls; the server computes what it keeps.</summary>
    public class Device18
    {
        // A 16 x 8 picture in the device's album (a size no served placeholder has).
        static void Picture(string dataDir)
        {
            var tex = new Texture2D(16, 8);
            tex.SetPixels32(Enumerable.Repeat(new Color32(200, 60, 30, 255), 16 * 8).ToArray());
            Directory.CreateDirectory(Path.Combine(dataDir, "Gallery"));
            File.WriteAllBytes(Path.Combine(dataDir, "Gallery", "tile.png"), tex.EncodeToPNG());
        }

        static (int, int) Size(string serverFile)
        {
            var tex = new Texture2D(2, 2);
            Assert.True(ImageConversion.LoadImage(tex, File.ReadAllBytes(Path.Combine(Server.Data, serverFile))));
            return (tex.width, tex.height);
        }

        static string Lines(params string[] taps) { return string.Join("\n", taps) + "\n"; }

        [Fact]
        public void ANewShopIsLocatedItsPasswordChangedAndAProductAddedWithAnAlbumPicture()
        {
            string dataDir = Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-device18-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
            File.WriteAllText(Path.Combine(dataDir, "location.json"), "{\"error_code\":161,\"latitude\":30.27,\"lontitude\":120.15,\"radius\":40.0," +
                "\"netWorkInfo\":{\"address\":\"浙江省杭州市西湖区示例路1号\",\"province\":\"浙江省\",\"city\":\"杭州市\",\"district\":\"西湖区\",\"street\":\"示例路\",\"street_number\":\"1号\"}}");
            Picture(dataDir);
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
            Assert.Contains(JobTests1.Rows("reports"), r => r["kind"] == "location_record" && r["location"] == "浙江省杭州市");
            // The password changed, and the calls after it were still the signed-in account's: the product is its store's.
            var account = JobTests1.Rows("accounts").Single(r => r["username"] == "device1801");
            Assert.Equal("081ca43478f1f653705358a84843cc6f", account["password"]);
            Assert.Contains("label TitleBtns(Clone)/_title: 产品发布成功", app.Screen());
            var product = JobTests1.Rows("goods").Single(r => r["name"] == "自选釉面砖");
            Assert.Equal((account["store_id"], "600", "88"), (product["_store"], product["horizontal"], product["price"]));
            // Its picture is the one picked from the album.
            Assert.Equal((16, 8), Size("files/products/" + product["image_name"]));
        }

        // The crop frame's handles stand at its corners, so the cropped album picture keeps the framed part.
        [Fact]
        public void ACroppedAlbumPictureKeepsItsFramedPart()
        {
            string dataDir = Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-device18-" + System.Guid.NewGuid().ToString("N"));
            Picture(dataDir);
            const string ap = "AddProduct(Clone)/";
            App app = App.Run(Jobs15To27.SignIn + "tap ViewExchange(Clone)/Product\nwait 1.5\ntap ProductView(Clone)/AddProduct\nwait 1.5\n"
                + Lines("tap " + ap + "_addProduct", "wait 1", "tap " + ap + "_prodImage", "wait 1", "tap ClipImagePanel(Clone)/_confirm", "wait 1",
                    "type " + ap + "_name 裁剪釉面砖", "tap " + ap + "_openCatagory", "wait 1.5", "tap " + ap + "Category/_root/Scroll/Items/Item(Clone)/_openChild",
                    "wait 1.5", "tap " + ap + "Category/_root/Scroll/Items/Item(Clone)/_select/_selectQuan", "tap " + ap + "Category/_root/_confirm", "wait 1",
                    "tap " + ap + "_openSize", "wait 1", "tap " + ap + "Size/_root/Items/Item(Clone)#4", "wait 1", "tap " + ap + "_openUse", "wait 1",
                    "tap " + ap + "Use/_root/Items/Item(Clone)", "wait 1", "type " + ap + "_price 66", "tap " + ap + "Publish", "wait 3"), dataDir: dataDir);
            var product = JobTests1.Rows("goods").Single(r => r["name"] == "裁剪釉面砖");
            // The 16 x 8 frame on the phone's 1920 pixels high screen, whose UI is 2001 high.
            Assert.Equal((15, 7), Size("files/products/" + product["image_name"]));
        }

        [Fact]
        public void TheTryoutShopsStoreFollowsJoiningAndLeavingItsLogoComesFromTheAlbumAndTheFloorHasAPavingPicker()
        {
            string dataDir = Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-device18-" + System.Guid.NewGuid().ToString("N"));
            Picture(dataDir);
            const string row = "My_ShopList(Clone)/Scroll/Shops/Shop(Clone)/";
            // The editor on the last room of the list: an opened room moves down the list, and JobTests1.Job08 opens the first.
            App app = App.Run(Jobs15To27.SignIn.Replace("Account demo", "Account trial") + "tap TitleIconContentBtns(Clone)/Yes\nwait 3\n"
                + "tap My(Clone)/Members/Function/ShopList\nwait 2\nscreen\ntap " + row + "Btn\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3\n"
                + "tap My_ShopList(Clone)/_back\nwait 1\ntap My(Clone)/Members/Function/ShopList\nwait 2\nscreen\ntap My_ShopList(Clone)/_back\nwait 1\n"
                + "tap My(Clone)/Members/Info/ShopSet\nwait 2\ntap My_ShopSet(Clone)/_info\nwait 2\ntap My_SetShopInfo(Clone)/_deleteLogo\nwait 0.5\n"
                + "tap My_SetShopInfo(Clone)/_uploadLogo\nwait 1.5\ntap My_SetShopInfo(Clone)/_save\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3\n"
                + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item#3\nwait 2\ntap scene(Clone)/_toEditor\nwait 1.5\n"
                + "tap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\n"
                + "tap scene(Clone)/CurrentPaveGroup/Root/OpenPave\nwait 1.5\nscreen", dataDir: dataDir);
            // Joined at sign-in, the store shows as the one in use; left, it is offered again.
            Assert.Contains("label " + row + "_tag: 体验中", app.Screen(0));
            Assert.Contains("label " + row + "Btn/Label: 退出", app.Screen(0));
            Assert.Contains("label " + row + "Btn/Label: 接受", app.Screen(1));
            Assert.DoesNotContain(app.Screen(1), l => l.StartsWith("label " + row + "_tag: "));
            Assert.Equal("0", JobTests1.Rows("accounts").Single(r => r["username"] == "trial")["experience_store_id"]);
            // The shop's logo is the album's picture.
            string logo = JobTests1.Rows("stores").Single(r => r["id"] == "3")["logo_url"];
            Assert.Equal((16, 8), Size(logo.Substring(logo.IndexOf("/files/") + 1)));
            // The floor's first paving category holds two paving types: its picker opens with both.
            Assert.Equal(new[] { "正铺", "错缝铺" }, app.Screen().Where(l => l.StartsWith("label scene(Clone)/PavePanel/Root/Paves/Grid/") && l.Contains("/_name: ")).Select(l => l.Split(": ")[1]));
        }
    }
}
