using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>Job 24 on the phone: a patch drawn from the library is resized by dragging its handles.</summary>
    public class SceneEditorsResize
    {
        [Fact]
        public void Job24_DraggingAPatchsCornerAndSideResizesItAndTheSchemeKeepsTheSize()
        {
            const string bar = "scene(Clone)/FunctionGroup/Root/Tween/Bar/Mesh";
            // In the bathroom, a 1 m square patch drawn on the floor and paved, then selected; both drags go across the screen, along the floor.
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Category/_space\nwait 1\n"
                + "tap Design(Clone)/Category/Items/Item(Clone)#3\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\n"
                + "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\n"
                + "tap " + bar + "\nwait 1\ntap scene(Clone)/MeshPanel/Root/Meshes/List/Item\nwait 1\ntap Floor_1\nwait 1\ntap " + bar + "\nwait 1\ntap Plane\nwait 2\n"
                + "tap " + bar + "\nwait 1\ntap Plane\nwait 1\ndrag TopLeft 60 0\nwait 1\ndrag Up 80 0\nwait 1\ntap " + bar + "\nwait 1\n"
                + "tap scene(Clone)/_scheme\nwait 2\nhold scene(Clone)/SchemePanel/Root/Schemes/Scheme1\nwait 0.5\n"
                + "type scene(Clone)/SchemePanel/Input/Name 拉大面片\ntap scene(Clone)/SchemePanel/Input/Confirm\nwait 3\nscreen");
            Assert.DoesNotContain(app.Output, l => l.StartsWith("no active object"));
            string id = ServerTables.RowsAsText("schemes").Last(r => r["name"] == "拉大面片")["id"];
            JsonElement plane = JsonDocument.Parse(File.ReadAllText(Path.Combine(Server.Data, "files/schemes", id + ".json"))).RootElement
                .GetProperty("List").EnumerateArray().Single(a => a.GetProperty("AreaName").GetString() == "Plane");
            double x = plane.GetProperty("SizeX").GetDouble(), y = plane.GetProperty("SizeY").GetDouble();
            // The corner keeps the square's aspect and grows both sides; the side then grows only its own, by 80 px to the corner's 60.
            Assert.True(x > 1.1, "SizeX " + x);
            Assert.InRange((y - x) / (x - 1), 1.2, 1.5);
        }
    }
}
