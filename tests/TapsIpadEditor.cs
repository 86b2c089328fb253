using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The iPad's room editor, from the start: covers, a recommended room, its products, a panorama shared.</summary>
    public class TapsIpadEditor
    {
        [Fact]
        public void Job08To12_ARecommendedRoomOpensOnTheIpadAndItsPanoramaIsShared()
        {
            App app = App.Run("wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
                + "tap My(Clone)/LoginRegister/Login\nwait 0.5\ntype LoginView(Clone)/Account demo\ntype LoginView(Clone)/Password 123456\n"
                + "tap LoginView(Clone)/Login\nwait 2.5\ntap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Cover\nwait 1.5\n"
                + "tap SceneCardCoverView(Clone)/Covers/Item\nwait 1.5\ntap RecommendSceneView(Clone)/Scenes/Item1\nwait 2.5\n"
                + "tap SceneView(Clone)/Products/Scroll/List/Item\nwait 1\ntap Floor_1\nwait 2\ntap SceneView(Clone)/CurPave/_openCategory\nwait 1\nscreen\n"
                + "tap SceneView(Clone)/Functions/_save\nwait 1\ntype TitleInputContentBtns(Clone)/_input 平板客厅全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap SceneView(Clone)/QrCode/Root/Preview\nwait 3\ntap FullshotView(Clone)/Menu/Buttons/WeChat\nwait 3\nscreen", ipad: true);
            // The recommended case's room opens in the iPad's scene view; the product picked sets its first paving pattern.
            Assert.Contains("view SceneView(Clone)", app.Screen(0));
            Assert.Contains("label SceneView(Clone)/CurPave/_name: 正铺", app.Screen(0));
            Assert.Contains("label SceneView(Clone)/PavePanel/Root/Paves/Pave(Clone)/_name: 正铺", app.Screen(0));
            Assert.Contains("view FullshotView(Clone)", app.Screen());
            // Shared, the panorama made from the room is uploaded to the shop's cloud, with the product the tapped floor was paved with.
            string product = app.Screen(0).Single(l => l.StartsWith("label SceneView(Clone)/Products/Scroll/List/Item/_name: ")).Split(": ")[1];
            string id = JobTests1.Rows("goods").First(r => r["name"] == product)["id"];
            Assert.Contains(JobTests1.Rows("panoramas"), r => r["name"] == "平板客厅全景" && r["room_scene_id"] == "1" && r["product_ids"].Contains("\"" + id + "\""));
        }
    }
}
