using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>The iPad's room editor, from the start: a room opened, its floor paved, a panorama shared, a scheme saved, the house map.</summary>
    public class TapsIpadEditor
    {
        // Signed in, the first style cover's first recommended room opened in the scene view.
        const string Room = "wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
            + "tap My(Clone)/LoginRegister/Login\nwait 0.5\ntype LoginView(Clone)/Account demo\ntype LoginView(Clone)/Password 123456\n"
            + "tap LoginView(Clone)/Login\nwait 2.5\ntap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Cover\nwait 1.5\n"
            + "tap SceneCardCoverView(Clone)/Covers/Item\nwait 1.5\ntap RecommendSceneView(Clone)/Scenes/Item1\nwait 2.5\n";

        [Fact]
        public void Job08To12_ARecommendedRoomOpensOnTheIpadAndItsPanoramaIsShared()
        {
            App app = App.Run(Room + "tap SceneView(Clone)/Products/Scroll/List/Item\nwait 1\ntap Floor_1\nwait 2\ntap SceneView(Clone)/CurPave/_openCategory\nwait 1\nscreen\n"
                + "tap SceneView(Clone)/Functions/_save\nwait 1\ntype TitleInputContentBtns(Clone)/_input 平板客厅全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap SceneView(Clone)/_share\nwait 1\ntap SceneView(Clone)/ShareTo/Root/WeChat\nwait 1\nscreen\ntap SceneView(Clone)/QrCode/Root/Preview\nwait 3\ntap FullshotView(Clone)/Menu/Buttons/WeChat\nwait 3\nscreen", ipad: true);
            // The recommended case's room opens in the iPad's scene view; the product picked sets its first paving pattern.
            Assert.Contains("view SceneView(Clone)", app.Screen(0));
            Assert.Contains("label SceneView(Clone)/CurPave/_name: 正铺", app.Screen(0));
            Assert.Contains("label SceneView(Clone)/PavePanel/Root/Paves/Pave(Clone)/_name: 正铺", app.Screen(0));
            // The scene view's share panel sends it to WeChat; the preview opens it in the panorama view.
            Assert.Contains("label Prompt(Clone)/_content: 分享成功", app.Screen(1));
            Assert.Contains("view FullshotView(Clone)", app.Screen());
            // Shared, the panorama made from the room is uploaded to the shop's cloud, with the product the tapped floor was paved with.
            string product = app.Screen(0).Single(l => l.StartsWith("label SceneView(Clone)/Products/Scroll/List/Item/_name: ")).Split(": ")[1];
            string id = ServerTables.RowsAsText("goods").First(r => r["name"] == product)["id"];
            Assert.Contains(ServerTables.RowsAsText("panoramas"), r => r["name"] == "平板客厅全景" && r["room_scene_id"] == "1" && r["product_ids"].Contains("\"" + id + "\""));
        }

        [Fact]
        public void Job10And11_ASchemeSavedOnTheIpadIsRestoredAfterTheHouseMapsRoomsAndItsHotSpotLeadsOn()
        {
            App app = App.Run(Room.Replace("Cover\nwait 1.5\ntap SceneCardCoverView(Clone)/Covers/Item\nwait 1.5\ntap RecommendSceneView(Clone)/Scenes/Item1",
                    "Design\nwait 1.5\ntap DesignView(Clone)/ListType/House\nwait 1.5\ntap DesignView(Clone)/Houses/List/Item")
                + "tap SceneView(Clone)/Products/Scroll/List/Item\nwait 1\ntap Floor_1\nwait 2\ntap SceneView(Clone)/Functions/_scheme\nwait 2\n"
                + "hold SceneView(Clone)/SchemePanel/Root/Schemes/Scheme\nwait 0.5\ntype SceneView(Clone)/SchemePanel/Save/Name 平板方案\n"
                + "tap SceneView(Clone)/SchemePanel/Save/Sure\nwait 3\ntap SceneView(Clone)/SchemePanel/Root/Window\nwait 1\n"
                + "tap SceneView(Clone)/_houseMap\nwait 2\ntap SceneView(Clone)/HouseMap/Root/Plan/Parent/house_h002(Clone)/Rooms/R003\nwait 4\n"
                + "tap SceneView(Clone)/_houseMap\nwait 2\ntap SceneView(Clone)/HouseMap/Root/Plan/Parent/house_h002(Clone)/Rooms/R001\nwait 4\n"
                + "tap SceneView(Clone)/Functions/_scheme\nwait 2\nscreen\ntap SceneView(Clone)/SchemePanel/Root/Schemes/Scheme\nwait 3\n"
                + "tap SceneView(Clone)/Hotspot/Root/Navigation/NavigateName\nwait 4\nscreen", ipad: true);
            // Back in the first room by the house map, its scheme is listed from the server; tapped, its content is fetched
            // (kept under the room's schemes) to restore.
            Assert.Contains("label SceneView(Clone)/SchemePanel/Root/Schemes/Scheme/_label: 平板方案", app.Screen(0));
            string product = app.Screen(0).Single(l => l.StartsWith("label SceneView(Clone)/Products/Scroll/List/Item/_name: ")).Split(": ")[1];
            string id = ServerTables.RowsAsText("schemes").Last(r => r["name"] == "平板方案")["id"];
            string file = Directory.GetFiles(Path.Combine(app.DataDir, "User"), id + ".json", SearchOption.AllDirectories).Single(f => f.Contains("PaveScheme"));
            JsonElement area = JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty("List").EnumerateArray().Single();
            Assert.Equal("Floor_1", area.GetProperty("AreaName").GetString());
            Assert.Equal(product, area.GetProperty("NewProductList")[0].GetProperty("good").GetProperty("name").GetString());
            // The room's hot spot, shown when the map opened it, leads to the kitchen: its bundle is fetched and the spot hidden.
            Assert.Contains("label SceneView(Clone)/Hotspot/Root/Navigation/NavigateName/_name: 去厨房", app.Screen(0));
            Assert.DoesNotContain(app.Screen(), l => l.Contains("NavigateName"));
            Assert.True(File.Exists(Path.Combine(app.DataDir, "Official/Asset/RoomScene/room_r002")));
        }
    }
}
