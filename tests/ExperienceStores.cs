using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Experience stores (job 20): the tryout account's invitation accepted at sign-in, the store left and accepted again on the phone and the iPad.</summary>
    public class ExperienceStores
    {
        [Fact]
        public void ATryoutAccountAcceptsTheExperienceStoreInvitationAtSignIn()
        {
            App app = App.Run(SignInScripts.SignInTrial + "screen\ntap TitleIconContentBtns(Clone)/Yes\nwait 3\nscreen");
            Assert.Contains("label TitleIconContentBtns(Clone)/_title: 是否接受体验店·北区对您发出的邀请体验?", app.Screen(0));
            Assert.Equal("体验店·北区", ScreenLabels.Label(app, "My(Clone)/_name"));
            Assert.Equal("1", ServerTables.S(ServerTables.Rows("accounts").Single(r => ServerTables.S(r, "username") == "trial"), "experience_store_id"));
        }

        // On the iPad the store list closes its loading once it has come; the store left and accepted again is the one in use
        // (and is left at the end, as the other jobs find it).
        [Fact]
        public void TheIpadExperienceStoreListClosesItsLoadingAndAStoreLeftAndAcceptedAgainIsInUse()
        {
            const string row = "ExperienceStoreView(Clone)/Scroll/Stores/Store(Clone)/";
            App app = App.Run(SignInScripts.IpadSignIn.Replace("Account demo", "Account trial") + "tap TitleIconContentBtns(Clone)/Yes\nwait 3\n"
                + "tap My(Clone)/_experienceShop\nwait 2\nscreen\ntap " + row + "Button\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3\n"
                + "tap " + row + "Button\nwait 3\nscreen\ntap TitleBtn(Clone)/Yes\nwait 0.5\ntap " + row + "Button\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3", ipad: true);
            Assert.Contains("label " + row + "Button: 退出", app.Screen(0));
            Assert.DoesNotContain(app.Screen(0), l => l.StartsWith("view Loading"));
            Assert.Contains("label " + row + "_tag: 体验中", app.Screen(1));
            Assert.Contains("label " + row + "Button: 退出", app.Screen(1));
        }

        [Fact]
        public void TheTryoutShopsStoreFollowsJoiningAndLeavingItsLogoComesFromTheAlbumAndTheFloorHasAPavingPicker()
        {
            string dataDir = Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-" + System.Guid.NewGuid().ToString("N"));
            Pictures.Picture(dataDir);
            const string row = "My_ShopList(Clone)/Scroll/Shops/Shop(Clone)/";
            // The editor on the last room of the list: an opened room moves down the list, and RoomScenes.Job08 opens the first.
            App app = App.Run(SignInScripts.SignIn.Replace("Account demo", "Account trial") + "tap TitleIconContentBtns(Clone)/Yes\nwait 3\n"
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
            Assert.Equal("0", ServerTables.RowsAsText("accounts").Single(r => r["username"] == "trial")["experience_store_id"]);
            // The shop's logo is the album's picture.
            string logo = ServerTables.RowsAsText("stores").Single(r => r["id"] == "3")["logo_url"];
            Assert.Equal((16, 8), Pictures.Size(logo.Substring(logo.IndexOf("/files/") + 1)));
            // The floor's first paving category holds two paving types: its picker opens with both.
            Assert.Equal(new[] { "正铺", "错缝铺" }, app.Screen().Where(l => l.StartsWith("label scene(Clone)/PavePanel/Root/Paves/Grid/") && l.Contains("/_name: ")).Select(l => l.Split(": ")[1]));
        }
    }
}
