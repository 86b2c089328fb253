using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Room scenes (job 8): a recommended room downloaded and opened, the phone's houses by city and estate, and an iPad room row opening the iPad's scene view.</summary>
    public class RoomScenes
    {
        [Fact]
        public void Job08_ARecommendedRoomIsDownloadedToTheDevice()
        {
            App app = App.Run(SignInScripts.Guide + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\nscreen");
            // The room opens (an empty room from the placeholder bundle) and the preview screen comes up.
            Assert.Contains("view scene(Clone)", app.Screen());
            // The first room of the list (use counts of earlier runs order it) is kept on the device.
            string[] rooms = Directory.GetFiles(Path.Combine(app.DataDir, "Official/Asset/RoomScene"), "room_*");
            Assert.True(rooms.Length == 1 && new FileInfo(rooms[0]).Length > 0);
        }

        [Fact]
        public void ThePhonesHousesAreFilteredByTheChosenCityAndEstate()
        {
            const string area = "Design(Clone)/Houses/Area/";
            App app = App.Run(SignInScripts.GuideWithLongerWaits + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/House\nwait 1.5\ntap " + area + "Button\nwait 1\n"
                + "tap " + area + "Root/Cities/City(Clone)#3\nwait 1.5\nscreen\ntap " + area + "Root/Estates/Estate(Clone)\nwait 1.5\nscreen");
            Assert.Equal(new[] { "全部", "北京", "佛山" }, app.Screen(0).Where(l => l.StartsWith("label " + area + "Root/Cities/")).Select(l => l.Split(": ")[1]));
            Assert.Equal(new[] { "禅城雅苑" }, app.Screen(0).Where(l => l.StartsWith("label " + area + "Root/Estates/")).Select(l => l.Split(": ")[1]));
            foreach (int n in new[] { 0, 1 })
                Assert.Equal(new[] { "126m²中式三室两厅" }, app.Screen(n).Where(l => l.StartsWith("label Design(Clone)/Houses/Scroll/List/") && l.Contains("/_name: "))
                    .Select(l => l.Split(": ")[1]));
            Assert.Contains("label " + area + "Button/_name: 禅城雅苑", app.Screen());
        }

        [Fact]
        public void AnIpadRoomRowOpensTheIpadSceneViewAndItsPanoramaIsOpenedAndDeletedInMyDesigns()
        {
            const string pano = "MyDesignView(Clone)/Designs/Grid/Pano(Clone)";
            App app = App.Run("wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
                + "tap My(Clone)/LoginRegister/Login\nwait 0.5\ntype LoginView(Clone)/Account demo\ntype LoginView(Clone)/Password 123456\n"
                + "tap LoginView(Clone)/Login\nwait 2.5\ntap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Design\nwait 1.5\n"
                + "tap DesignView(Clone)/Scenes/List/Item\nwait 3\nscreen\ntap SceneView(Clone)/Products/Scroll/List/Item\nwait 1\ntap Floor_1\nwait 2\n"
                + "tap SceneView(Clone)/Functions/_save\nwait 1\ntype TitleInputContentBtns(Clone)/_input 平板我的设计\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap SceneView(Clone)/_share\nwait 1\ntap SceneView(Clone)/ShareTo/Root/WeChat\nwait 1\ntap SceneView(Clone)/_back\nwait 1.5\nscreen\n"
                + "tap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 1\ntap My(Clone)/_myDesgin\nwait 2\nscreen\n"
                + "tap " + pano + "\nwait 4\nscreen\ntap FullshotView(Clone)/_back\nwait 1.5\nhold " + pano + "\nwait 0.5\ntap TitleBtns(Clone)/Yes\nwait 2\nscreen", ipad: true);
            // The room opens in the iPad's scene view (not the phone's), whose back leads to the design view.
            Assert.Contains("view SceneView(Clone)", app.Screen(0));
            Assert.DoesNotContain("view scene(Clone)", app.Screen(0));
            Assert.Contains("view DesignView(Clone)", app.Screen(1));
            Assert.Contains("label " + pano + "/_name: 平板我的设计", app.Screen(2));
            Assert.Contains("view FullshotView(Clone)", app.Screen(3));
            Assert.Contains("view MyDesignView(Clone)", app.Screen());
            Assert.DoesNotContain(app.Screen(), l => l.EndsWith(": 平板我的设计"));
            Assert.DoesNotContain(ServerTables.RowsAsText("panoramas"), r => r["name"] == "平板我的设计");
        }
    }
}
