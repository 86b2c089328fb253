using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>The phone's room editor (jobs 9 to 12), reached by taps from the start.</summary>
    public class TapsPhoneEditor
    {
        // Signed in, a room opened from the design list, the editor entered and a product's first paving type chosen.
        const string Editor = SignInScripts.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\n"
            + "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\n";

        [Fact]
        public void Job09And10_ATappedFloorIsPavedWithThePickedProductAndSavedAsAScheme()
        {
            App app = App.Run(Editor + "screen\ntap Floor_1\nwait 2\ntap scene(Clone)/_scheme\nwait 2\n"
                + "hold scene(Clone)/SchemePanel/Root/Schemes/Scheme1\nwait 0.5\ntype scene(Clone)/SchemePanel/Input/Name 编辑器方案\n"
                + "tap scene(Clone)/SchemePanel/Input/Confirm\nwait 3\nscreen");
            string product = app.Screen(0).Single(l => l.StartsWith("label scene(Clone)/ProductPanel/Root/Products/List/Item/_name: ")).Split(": ")[1];
            Assert.Contains("label scene(Clone)/CurrentPaveGroup/Root/OpenPave/Name: 正铺", app.Screen(0));
            Assert.Contains("label scene(Clone)/SchemePanel/Root/Schemes/Scheme1/_name: 编辑器方案", app.Screen());
            // The server keeps the scheme's content: the tapped area with the picked product in the chosen paving type.
            string id = ServerTables.RowsAsText("schemes").Last(r => r["name"] == "编辑器方案")["id"];
            JsonElement area = JsonDocument.Parse(File.ReadAllText(Path.Combine(Server.Data, "files/schemes", id + ".json"))).RootElement
                .GetProperty("List").EnumerateArray().Single();
            Assert.Equal("Floor_1", area.GetProperty("AreaName").GetString());
            Assert.Equal("正铺", area.GetProperty("PavingType").GetProperty("name").GetString());
            Assert.Equal(product, area.GetProperty("NewProductList")[0].GetProperty("good").GetProperty("name").GetString());
        }

        [Fact]
        public void Job11And12_APanoramaOfThePavedRoomIsUploadedAndSharedToWeChat()
        {
            App app = App.Run(Editor + "tap Floor_1\nwait 2\ntap scene(Clone)/_share\nwait 1\ntype TitleInputContentBtns(Clone)/_input 编辑器全景\n"
                + "tap TitleInputContentBtns(Clone)/Yes\nwait 3\ntap scene(Clone)/ShareTo/Root/WeChat\nwait 1\nscreen");
            Assert.Contains("label Prompt(Clone)/_content: 分享成功", app.Screen());
            Assert.Contains(ServerTables.RowsAsText("panoramas"), r => r["name"] == "编辑器全景");
        }
    }
}
