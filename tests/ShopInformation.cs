using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The shop's information (job 17): its name, address and description edited and saved.</summary>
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
    }
}
