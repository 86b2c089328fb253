using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    /// <summary>The shop's information (job 17): its name, address and description edited and saved, and on the iPad a shop without a logo saved without one.</summary>
    public class ShopInformation
    {
        [Fact]
        public void ShopInfoIsEditedAndSaved()
        {
            App.Run(SignInScripts.SignInTrial + "tap TitleIconContentBtns(Clone)/No\nwait 2\ntap My(Clone)/Members/Info/ShopSet\nwait 2\ntap My_ShopSet(Clone)/_info\nwait 2\n" +
                "tap My_SetShopInfo(Clone)/_name\nwait 1\ntype TitleInputContentBtns(Clone)/_input 新店名\ntap TitleInputContentBtns(Clone)/Yes\nwait 1\n" +
                "tap My_SetShopInfo(Clone)/_save\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3");
            Assert.Equal("新店名", ServerTables.S(ServerTables.Rows("stores").Single(r => ServerTables.S(r, "id") == "3"), "name"));
        }

        [Fact]
        public void Job17_TheShopsAddressAndDescriptionEditorsSaveTheTypedText()
        {
            App.Run(SignInScripts.SignIn.Replace("Account demo", "Account trial") + "tap TitleIconContentBtns(Clone)/No\nwait 2\n" +
                "tap My(Clone)/Members/Info/ShopSet\nwait 2\ntap My_ShopSet(Clone)/_info\nwait 2\n" +
                "tap My_SetShopInfo(Clone)/_addressEditor\nwait 1\ntype My_SetShopInfo(Clone)/Editor/_editorInput 示例路168号\ntap My_SetShopInfo(Clone)/Editor/_finish\nwait 1\n" +
                "tap My_SetShopInfo(Clone)/_discribeEditor\nwait 1\ntype My_SetShopInfo(Clone)/Editor/_editorInput 体验店的描述\n" +
                "tap My_SetShopInfo(Clone)/Editor/_closeEditor\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 1\n" +
                "tap My_SetShopInfo(Clone)/_save\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3");
            var store = ServerTables.Rows("stores").Single(r => ServerTables.S(r, "id") == "3");
            Assert.Equal(("示例路168号", "体验店的描述"), (ServerTables.S(store, "address"), ServerTables.S(store, "description")));
        }

        // iPad: the hidden gray placeholder of a shop with no logo is not sent as its logo (an own server, the shop's logo emptied).
        [Fact]
        public void AnIpadShopWithoutALogoIsSavedWithoutOne()
        {
            Server.Launch("server-nologo-", d => File.WriteAllText(Path.Combine(d, "stores.json"), JsonNode.Parse(File.ReadAllText(Path.Combine(
                System.AppContext.BaseDirectory, "data", "shop.json")))["stores"].ToJsonString().Replace("\"/files/stores/1/logo.jpg\"", "\"\"")), out string url, out string data);
            App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_shopSet\nwait 2\ntap StoreSetView(Clone)/_storeInfo\nwait 2\ntap StoreInfoView(Clone)/_save\nwait 3", ipad: true, serverUrl: url);
            Assert.Equal("", JsonNode.Parse(File.ReadAllText(Path.Combine(data, "stores.json"))).AsArray().Single(s => (string)s["id"] == "1")["logo_url"].ToString());
        }
    }
}
