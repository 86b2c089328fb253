using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The catalogue (jobs 5 and 6): categories (back to the root on the iPad), search and its history, product details, favourites and the big picture, and a response file the device keeps.</summary>
    public class Catalogue
    {
        static string[] Products(List<string> screen)
        {
            return screen.Where(l => l.StartsWith("label ProductView(Clone)/Products/List/")).Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
        }

        [Fact]
        public void Job05_ACategoryAndASearchListTheirProductsAndTheSearchIsRemembered()
        {
            App app = App.Run(SignInScripts.Guide + "tap ProductView(Clone)/Filtrate\nwait 1\ntap ProductView(Clone)/Filter/Root/Panel/Categories/Item(Clone)#2\nwait 1.5\nscreen\n"
                + "tap ProductView(Clone)/Filter/Root/Panel/Categories/Item(Clone)\nwait 1\ntap ProductView(Clone)/Search\nwait 1\nenter SearchPanel(Clone)/Search 仿古\nwait 1.5\nscreen\n"
                + "tap SearchPanel(Clone)/_cancel\nwait 0.5\ntap ProductView(Clone)/Search\nwait 1\nscreen");
            // A category holds its own products and its sub-categories'.
            Assert.Equal(new[] { "米黄仿古砖", "灰色仿古砖", "浅灰墙砖" }, Products(app.Screen(0)));
            Assert.Contains("label ProductView(Clone)/Filter/Root/Panel/_title: 仿古砖", app.Screen(0));
            Assert.Equal(new[] { "米黄仿古砖", "灰色仿古砖" }, Products(app.Screen(1)));
            Assert.Contains("label SearchPanel(Clone)/History/HistoryItem(Clone)/_text: 仿古", app.Screen(2));
        }

        [Fact]
        public void AResponseFileOnTheDeviceIsServedInsteadOfAskingTheServer()
        {
            // ModelInfo._Request reads Official/Data/<response type>.json when present, whatever its errcode.
            string dir = Path.Combine(Path.GetTempPath(), "tileapp-tests", "cache-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Official/Data"));
            File.WriteAllText(Path.Combine(dir, "Official/Data/GoodsCategoryResponseModel.json"),
                "{\"list\":[{\"id\":\"9\",\"name\":\"缓存分类\",\"parent_id\":\"0\",\"sort\":\"1\"}],\"errcode\":40001,\"errmsg\":\"x\",\"isWriteToCache\":true}");
            App app = App.Run(SignInScripts.Guide + "tap ProductView(Clone)/Filtrate\nwait 1\nscreen", dataDir: dir);
            var names = app.Screen().Where(l => l.StartsWith("label ProductView(Clone)/Filter/Root/Panel/Categories/")).ToList();
            Assert.Equal(new[] { "全部", "缓存分类" }, names.Select(l => l.Substring(l.IndexOf(": ") + 2)));
        }

        [Fact]
        public void Job06_DetailsShowTheProductAndFavouriteReachesTheServer()
        {
            App app = App.Run(SignInScripts.SignInWithShorterWaits + "tap ViewExchange(Clone)/Product\nwait 1\ntap ProductView(Clone)/Products/List/Item#2\nwait 1.5\n"
                + "tap ProductDetails(Clone)/_favorite\nwait 1.5\nscreen");
            Assert.Contains("label ProductDetails(Clone)/_name: 灰色仿古砖", app.Screen());
            Assert.Contains("label ProductDetails(Clone)/_price: 62", app.Screen());
            Assert.Contains(ServerTables.RowsAsText("favorites"), r => r["id"] == "2" && r["_user"] == "1");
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
                + "tap " + category + "_backLastCategroy\nwait 2\nscreen\ntap " + category + "Scroll/Items/Item(Clone)/_openChild\nwait 2\n"
                + "tap " + category + "Scroll/Items/Item(Clone)/_select/_selectQuan\ntap " + category + "_confirm\nwait 1\ntap " + add + "_openSize\nwait 1\n"
                + "tap " + add + "Size/_root/Items/Item(Clone)#4\nwait 1\ntap " + add + "_openUse\nwait 2\ntap " + add + "Use/_root/Items/Item(Clone)\nwait 1\n"
                + "tap " + add + "Publish\nwait 1\nscreen", ipad: true);
            Assert.Contains("view BigPicturePreview(Clone)", app.Screen(0));
            Assert.DoesNotContain("view BigPicturePreview(Clone)", app.Screen(1));
            // Back from a category to the root, the title is the root's again.
            Assert.Contains("label " + category + "_title: 请选择分类", app.Screen(2));
            Assert.Contains("label " + add + "_openCatagory/_currentCatogory: 600x600", app.Screen(3));
            Assert.Contains("label " + add + "_openSize/_currentSize: 600x600", app.Screen(3));
            Assert.Contains("label " + add + "_openUse/_currentUse: 地砖", app.Screen(3));
            Assert.Contains("label TitleBtn(Clone)/_title: 请上传产品图片", app.Screen(3));
            Assert.DoesNotContain(ServerTables.RowsAsText("goods"), r => r["name"] == "平板新砖");
        }
    }
}
