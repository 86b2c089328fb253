using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The start (job 1): the phone's first-run guide, shown on a device's first start only, and the iPad's design screen with the server's scenes; past the guide, My's header follows the account signed in, and a tryout shop keeps a team.</summary>
    public class StartTests
    {
        [Fact]
        public void PhoneStartShowsTheGuideOnFirstRun()
        {
            App app = App.Run("wait 3\nscreen");
            Assert.Contains(app.Screen(), l => l.StartsWith("view GuidePanel"));
        }

        [Fact]
        public void Job01_IpadStartsOnTheDesignScreenWithTheServersScenes()
        {
            App app = App.Run("wait 3\nscreen", ipad: true);
            // Opened scenes move down the list (a scene opened by another job has a higher use count).
            Assert.Contains(app.Screen(), l => l.StartsWith("label DesignView(Clone)/Scenes/List/Item") && l.EndsWith("_name: 32m²现代简约现代客厅"));
            string interfaces = File.ReadAllText(Path.Combine(app.DataDir, "Official/Data/InterfacesResponseModel.json"));
            Assert.Contains(Server.Url + "/", interfaces);
        }

        // The guide is recorded as seen; My's header follows the account signed in; a tryout account with
        // a store of its own reaches its team from the shop settings and adds, edits and deletes a sub-account.
        [Fact]
        public void TheGuideShowsOnceTheHeaderFollowsTheAccountAndATryoutShopKeepsATeam()
        {
            App app = App.Run(SignInScripts.SignIn + "screen\ntap My(Clone)/Members/Info/Personal\nwait 1\ntap My_Personal(Clone)/Quit\nwait 1.5\n"
                + "tap My(Clone)/Tourists/Logo/Login\nwait 1\ntype My_Login(Clone)/Account trial\ntype My_Login(Clone)/Password 123456\n"
                + "tap My_Login(Clone)/Login\nwait 3\ntap TitleIconContentBtns(Clone)/No\nwait 2\nscreen");
            Assert.Contains("label My(Clone)/Members/Info/UserName: demo", app.Screen(0));
            Assert.Contains("label My(Clone)/Members/Info/Grade: 白银会员", app.Screen(0));
            Assert.Contains("label My(Clone)/Members/Info/UserName: trial", app.Screen(1));
            Assert.Contains("label My(Clone)/Members/Info/Grade: 普通会员", app.Screen(1));

            const string add = "My_AddSubaccount(Clone)/", info = "My_SubaccountInfo(Clone)/", row = "My_SubaccountList(Clone)/Scroll/Accounts/Account(Clone)";
            app = App.Run("wait 3\nscreen\ntap ViewExchange(Clone)/My\nwait 2\ntap My(Clone)/Members/Info/ShopSet\nwait 2\ntap My_ShopSet(Clone)/_team\nwait 2\n"
                + "tap My_SubaccountList(Clone)/_add\nwait 1\ntype " + add + "_account trial16\ntype " + add + "_phone 13916160010\ntype " + add + "_name 王五\n"
                + "type " + add + "_address 佛山\ntype " + add + "_password 654321\ntype " + add + "_passwordAgain 654321\ntap " + add + "_confirm\nwait 4\n"
                + "tap TitleBtns(Clone)/No\nwait 3\ntap " + row + "\nwait 2\ntype " + info + "_address 顺德\ntap " + info + "_confirm\nwait 3\nscreen\n"
                + "tap " + row + "\nwait 2\ntap " + info + "_delete\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3", dataDir: app.DataDir);
            Assert.Contains("view Design(Clone)", app.Screen(0));
            Assert.DoesNotContain(app.Screen(0), l => l.StartsWith("view GuidePanel"));
            Assert.Contains("label " + row + "/_address: 顺德", app.Screen(1));
            Assert.DoesNotContain(ServerTables.RowsAsText("accounts"), a => a["username"] == "trial16");
        }
    }
}
