using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Issue 15: screens whose prefabs lacked what their scripts read, run by taps (big picture, panorama view, VR, add product).</summary>
    public class Prefabs15Phone1Screens
    {
        const string Panorama = "FullShotPreview(Clone)/";

        [Fact]
        public void PhoneBigPictureClosesAndThePanoramaViewListsProductsSavesItsQrCodeAndLeavesVr()
        {
            App app = App.Run(Jobs15To27.SignIn + "tap ViewExchange(Clone)/Product\nwait 2\ntap ProductView(Clone)/Products/List/Item\nwait 2\n"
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
        public void IpadBigPictureClosesAndAProductWithoutAPictureIsNotPublished()
        {
            const string add = "AddProduct(Clone)/", category = add + "Category/_root/";
            App app = App.Run("wait 3\ntap DesignView(Clone)/_openMenu\nwait 1\ntap Prompt_MainMenu(Clone)/Close\ntap MainMenuPanel(Clone)/Root/My\nwait 1\n"
                + "tap My(Clone)/LoginRegister/Login\nwait 1\ntype LoginView(Clone)/Account demo\ntype LoginView(Clone)/Password 123456\ntap LoginView(Clone)/Login\nwait 4\n"
                + "tap Prompt_MainAccount(Clone)/Close\ntap Prompt_Tourist(Clone)/Close\ntap My(Clone)/_openMenu\nwait 1\ntap MainMenuPanel(Clone)/Root/Product\nwait 2\n"
                + "tap Prompt_AddProd(Clone)/Close\ntap ProductView(Clone)/Products/List/Item\nwait 2\ntap ProdDetailsView(Clone)/_image\nwait 2\nscreen\n"
                + "tap BigPicturePreview(Clone)/Scroll/_tex\nwait 2\nscreen\ntap ProdDetailsView(Clone)/_back\nwait 1\ntap ProductView(Clone)/_add\nwait 2\n"
                + "type " + add + "_name 平板新砖\ntap " + add + "_openCatagory\nwait 2\ntap " + category + "Scroll/Items/Item(Clone)/_openChild\nwait 2\n"
                + "tap " + category + "Scroll/Items/Item(Clone)/_select/_selectQuan\ntap " + category + "_confirm\nwait 1\ntap " + add + "_openSize\nwait 1\n"
                + "tap " + add + "Size/_root/Items/Item(Clone)#4\nwait 1\ntap " + add + "_openUse\nwait 2\ntap " + add + "Use/_root/Items/Item(Clone)\nwait 1\n"
                + "tap " + add + "Publish\nwait 1\nscreen", ipad: true);
            Assert.Contains("view BigPicturePreview(Clone)", app.Screen(0));
            Assert.DoesNotContain("view BigPicturePreview(Clone)", app.Screen(1));
            Assert.Contains("label " + add + "_openCatagory/_currentCatogory: 600x600", app.Screen(2));
            Assert.Contains("label " + add + "_openSize/_currentSize: 600x600", app.Screen(2));
            Assert.Contains("label " + add + "_openUse/_currentUse: 地砖", app.Screen(2));
            Assert.Contains("label TitleBtn(Clone)/_title: 请上传产品图片", app.Screen(2));
            Assert.DoesNotContain(JobTests1.Rows("goods"), r => r["name"] == "平板新砖");
        }
    }
}
