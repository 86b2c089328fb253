using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>Panoramas (job 11): made in the room editor, listed, opened and deleted in my designs, their products, QR code and VR view on the phone and the iPad, and the editor's saves in a row each uploaded.</summary>
    public class Panoramas
    {
        const string Panorama = "FullShotPreview(Clone)/";

        [Fact]
        public void PhoneBigPictureClosesAndThePanoramaViewListsProductsSavesItsQrCodeAndLeavesVr()
        {
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Product\nwait 2\ntap ProductView(Clone)/Products/List/Item\nwait 2\n"
                + "tap ProductDetails(Clone)/_image\nwait 2\nscreen\ntap BigPicturePreview(Clone)/_bg\nwait 2\nscreen\ntap ProductDetails(Clone)/_back\nwait 1\n"
                + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\ntap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\n"
                + "tap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\ntap Floor_1\nwait 2\ntap scene(Clone)/_share\nwait 1\n"
                + "type TitleInputContentBtns(Clone)/_input 二维码全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\ntap scene(Clone)/ShareTo/Root/Preview\nwait 4\n"
                + "tap " + Panorama + "Buttons/Grid/Details\nwait 2\nscreen\ntap " + Panorama + "Buttons/Grid/QRCode\nwait 3\n"
                + "tap " + Panorama + "ShowQRCode/Root/_save\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 1\nscreen\ntap " + Panorama + "ShowQRCode/Root/_fg\nwait 2\n"
                + "tap " + Panorama + "Buttons/Grid/VR\nwait 1\nscreen\ntap VR(Clone)/_tweenA/_close\nwait 1\nscreen");
            Assert.Contains("view BigPicturePreview(Clone)", app.Screen(0));
            Assert.DoesNotContain("view BigPicturePreview(Clone)", app.Screen(1));
            Assert.Contains("view ProductDetails(Clone)", app.Screen(1));
            Assert.Contains(app.Screen(2), l => l.StartsWith("label " + Panorama + "Products/Scroll/Grid/Product(Clone)/_name: "));
            // The QR code of the uploaded panorama is fetched, then saved to the album.
            Assert.Contains("label Prompt(Clone)/_content: 保存成功", app.Screen(3));
            Assert.StartsWith("二维码全景_", Path.GetFileName(Directory.GetFiles(Path.Combine(app.DataDir, "Gallery")).Single()));
            Assert.Contains("button VR(Clone)/_tweenA/_close", app.Screen(4));
            Assert.Contains("view FullShotPreview(Clone)", app.Screen(5));
            Assert.DoesNotContain("view VR(Clone)", app.Screen(5));
        }

        [Fact]
        public void APhonePanoramaIsListedInMyDesignsOpenedAndDeletedByALongPress()
        {
            const string pano = "MyDesign(Clone)/Designs/Grid/Pano(Clone)";
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\n"
                + "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\n"
                + "tap Floor_1\nwait 2\ntap scene(Clone)/_share\nwait 1\ntype TitleInputContentBtns(Clone)/_input 手机我的设计\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap scene(Clone)/ShareTo/Root/WeChat\nwait 1\ntap scene(Clone)/ShareTo/Root/Cancel\nwait 1\ntap scene(Clone)/_backPortrait\nwait 1.5\n"
                + "tap scene(Clone)/_back\nwait 1.5\ntap ViewExchange(Clone)/MyDesign\nwait 2\nscreen\n"
                + "tap MyDesign(Clone)/Menu/Space\nwait 1\ntap MyDesign(Clone)/Menu/Items/Item(Clone)\nwait 1\nscreen\n"
                + "tap MyDesign(Clone)/Menu/Space\nwait 1\ntap MyDesign(Clone)/Menu/Items/Item\nwait 1\n"
                + "tap " + pano + "\nwait 4\nscreen\ntap FullShotPreview(Clone)/_back\nwait 1.5\nhold " + pano + "\nwait 0.5\ntap TitleBtns(Clone)/Yes\nwait 2\nscreen");
            Assert.Contains("label " + pano + "/_name: 手机我的设计", app.Screen(0));
            // The living room's panorama is not among the kitchen's.
            Assert.DoesNotContain(app.Screen(1), l => l.EndsWith(": 手机我的设计"));
            Assert.Contains("view FullShotPreview(Clone)", app.Screen(2));
            Assert.DoesNotContain(app.Screen(), l => l.EndsWith(": 手机我的设计"));
            Assert.DoesNotContain(ServerTables.RowsAsText("panoramas"), r => r["name"] == "手机我的设计");
        }

        [Fact]
        public void Job11And12_APanoramasProductsAndQrCodeShowAndTheCodeIsSavedAndPrinted()
        {
            App app = App.Run(NewShopOwners.SignIn("ipad15b", "13900015012")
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

        // My designs, kept hidden between visits, lists the panorama made since its last opening (phone, iPad).
        [Fact]
        public void MyDesignsListsThePanoramaMadeSinceItsLastOpening()
        {
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/MyDesign\nwait 2\ntap ViewExchange(Clone)/Design\nwait 1.5\n"
                + "tap Design(Clone)/Scenes/List/Item\nwait 2\ntap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\n"
                + "tap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\ntap Floor_1\nwait 2\ntap scene(Clone)/_share\nwait 1\n"
                + "type TitleInputContentBtns(Clone)/_input 再访手机全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\ntap scene(Clone)/ShareTo/Root/WeChat\nwait 1\n"
                + "tap scene(Clone)/ShareTo/Root/Cancel\nwait 1\ntap scene(Clone)/_backPortrait\nwait 1.5\ntap scene(Clone)/_back\nwait 1.5\n"
                + "tap ViewExchange(Clone)/MyDesign\nwait 2\nscreen");
            Assert.Contains(app.Screen(), l => l.StartsWith("label MyDesign(Clone)/Designs/Grid/Pano(Clone)") && l.EndsWith("/_name: 再访手机全景"));
            app = App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_myDesgin\nwait 2\ntap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Design\nwait 1.5\n"
                + "tap DesignView(Clone)/Scenes/List/Item\nwait 3\ntap SceneView(Clone)/Products/Scroll/List/Item\nwait 1\ntap Floor_1\nwait 2\n"
                + "tap SceneView(Clone)/Functions/_save\nwait 1\ntype TitleInputContentBtns(Clone)/_input 再访平板全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap SceneView(Clone)/_back\nwait 1.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 1\n"
                + "tap My(Clone)/_myDesgin\nwait 2\nscreen", ipad: true);
            Assert.Contains(app.Screen(), l => l.StartsWith("label MyDesignView(Clone)/Designs/Grid/Pano(Clone)") && l.EndsWith("/_name: 再访平板全景"));
        }

        // The editor's save uploads the panorama once its faces are written, so each of twelve saves in a row
        // reaches the QR code panel, on an iPad and at the same time on a phone of the same shop (an own server, the shop's slots made 30).
        [Fact]
        public void TheEditorsSavesInARowEachUploadOnceTheFacesAreWritten()
        {
            Server.Launch("server-saves-", d => File.WriteAllText(Path.Combine(d, "stores.json"), JsonNode.Parse(File.ReadAllText(Path.Combine(
                System.AppContext.BaseDirectory, "data", "shop.json")))["stores"].ToJsonString().Replace("\"pano_quota\":\"20\"", "\"pano_quota\":\"30\"")), out string url, out _);
            string phone = "tap scene(Clone)/FunctionGroup/Root/Tween/Bar/Save\nwait 0.3\ntap TitleInputContentBtns(Clone)/Yes\nwait 2.5\n"
                + "tap ShareTo_ShowQRCode(Clone)/Root/_cancel\nwait 0.3\n";
            string ipad = "tap SceneView(Clone)/Functions/_save\nwait 0.3\ntap TitleInputContentBtns(Clone)/Yes\nwait 2.5\ntap SceneView(Clone)/QrCode/Root/Cancel\nwait 0.3\n";
            Task<App> pad = Task.Run(() => App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Cover\nwait 1.5\n"
                + "tap SceneCardCoverView(Clone)/Covers/Item\nwait 1.5\ntap RecommendSceneView(Clone)/Scenes/Item1\nwait 2.5\n" + string.Concat(Enumerable.Repeat(ipad, 12)),
                ipad: true, serverUrl: url));
            App app = App.Run(SignInScripts.SignIn.Replace("Account demo", "Account demo01") + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\n"
                + "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\n" + string.Concat(Enumerable.Repeat(phone, 12)), serverUrl: url);
            Assert.DoesNotContain(app.Output, l => l.StartsWith("no active object"));
            Assert.DoesNotContain(pad.Result.Output, l => l.StartsWith("no active object"));
        }
    }
}
