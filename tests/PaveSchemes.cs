using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>Pave schemes and my designs (job 10): a restored scheme saved again, the editor's save panel, and my designs filtered by space.</summary>
    public class PaveSchemes
    {
        // Phone: a scheme saved after restoring one holds the restored area; the editor's save uploads the
        // panorama and hands its QR code to the panel, whose save and print act on it.
        [Fact]
        public void ARestoredSchemeIsSavedAgainAndTheSavePanelHoldsTheNewPanorama()
        {
            const string schemes = "scene(Clone)/SchemePanel/Root/Schemes/", qr = "ShareTo_ShowQRCode(Clone)/Root/";
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item#3\nwait 2\n"
                + "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\n"
                + "tap Floor_1\nwait 2\ntap scene(Clone)/_scheme\nwait 2\nhold " + schemes + "Scheme1\nwait 0.5\ntype scene(Clone)/SchemePanel/Input/Name 卫浴方案\n"
                + "tap scene(Clone)/SchemePanel/Input/Confirm\nwait 3\ntap " + schemes + "Scheme1\nwait 3\ntap scene(Clone)/_scheme\nwait 2\n"
                + "hold " + schemes + "Scheme2\nwait 0.5\ntype scene(Clone)/SchemePanel/Input/Name 卫浴方案二\ntap scene(Clone)/SchemePanel/Input/Confirm\nwait 3\n"
                + "tap scene(Clone)/SchemePanel/Root/Close\nwait 1\ntap scene(Clone)/FunctionGroup/Root/Tween/Bar/Save\nwait 1\n"
                + "type TitleInputContentBtns(Clone)/_input 卫浴全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 5\n"
                + "tap " + qr + "_save\nwait 1\nscreen\ntap " + qr + "_print\nwait 1\nscreen");
            string id = ServerTables.RowsAsText("schemes").Single(r => r["name"] == "卫浴方案二")["id"];
            JsonElement area = JsonDocument.Parse(File.ReadAllText(Path.Combine(Server.Data, "files/schemes", id + ".json"))).RootElement
                .GetProperty("List").EnumerateArray().Single();
            Assert.Equal("Floor_1", area.GetProperty("AreaName").GetString());
            Assert.Equal("正铺", area.GetProperty("PavingType").GetProperty("name").GetString());
            Assert.Contains("label Prompt(Clone)/_content: 图片已保存到本地相册", app.Screen(0));
            Assert.StartsWith("卫浴全景_", Path.GetFileName(Directory.GetFiles(Path.Combine(app.DataDir, "Gallery")).Single()));
            Assert.Contains("view ShareTo_PrintQRCode(Clone)", app.Screen(1));
        }

        [Fact]
        public void Job10_MyDesignsFilterBySpaceFromTheServersRoomTypes()
        {
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/MyDesign\nwait 2\ntap MyDesign(Clone)/Menu/Space\nwait 2\n" +
                "tap MyDesign(Clone)/Menu/Items/Item(Clone)\nwait 1\nscreen");
            Assert.Equal(new[] { "客厅", "厨房", "卫生间" }, app.Screen().Where(l => l.StartsWith("label MyDesign(Clone)/Menu/Items/")).Select(l => l.Split(": ")[1]));
            Assert.Contains("label MyDesign(Clone)/Menu/Space: 厨房", app.Screen());
        }
    }
}
