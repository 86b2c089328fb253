using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>Job 24 on the phone: a room's hand-drawn patch selected, paved and copied by taps from the start.</summary>
    public class TapsPatch
    {
        [Fact]
        public void Job24_ASelectedPatchIsCopiedOntoTheTappedFloor()
        {
            // The demo shop's kitchen scheme (in the data set) holds one hand-drawn patch; opening it builds the patch.
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Category/_space\nwait 1\n"
                + "tap Design(Clone)/Category/Items/Item(Clone)#2\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\ntap scene(Clone)/_toEditor\nwait 1.5\n"
                + "tap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\ntap scene(Clone)/_scheme\nwait 2\n"
                + "tap scene(Clone)/SchemePanel/Root/Schemes/Scheme1\nwait 3\ntap Plane\nwait 1\n"
                + "tap scene(Clone)/FunctionGroup/Root/Tween/Bar/Mesh\nwait 1\ntap Plane\nwait 1\ntap scene(Clone)/MeshControlContentPanel/Root/Copy\nwait 1\n"
                + "tap Floor_1\nwait 1\ntap scene(Clone)/_scheme\nwait 2\nhold scene(Clone)/SchemePanel/Root/Schemes/Scheme2\nwait 0.5\n"
                + "type scene(Clone)/SchemePanel/Input/Name 面片复制\ntap scene(Clone)/SchemePanel/Input/Confirm\nwait 3\nscreen");
            Assert.Contains("label scene(Clone)/SchemePanel/Root/Schemes/Scheme2/_name: 面片复制", app.Screen());
            // The saved scheme holds the paved patch and its copy: a second patch, of the same size, paved with the same product.
            string id = ServerTables.RowsAsText("schemes").Last(r => r["name"] == "面片复制")["id"];
            var planes = JsonDocument.Parse(File.ReadAllText(Path.Combine(Server.Data, "files/schemes", id + ".json"))).RootElement
                .GetProperty("List").EnumerateArray().Where(a => a.GetProperty("AreaName").GetString() == "Plane").ToList();
            Assert.Equal(2, planes.Select(a => a.GetProperty("MeshName").GetString()).Where(n => n.StartsWith("DM")).Distinct().Count());
            Assert.All(planes, a => Assert.Equal(1.0, a.GetProperty("SizeX").GetDouble()));
            Assert.Single(planes.Select(a => a.GetProperty("NewProductList")[0].GetProperty("good").GetProperty("name").GetString()).Distinct());
        }
    }
}
