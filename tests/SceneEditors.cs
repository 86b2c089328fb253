using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>The room editors on the phone and the iPad (jobs 9, 24 and 27): the describe sheet, gap colour, the patch library and print, by taps from the start.</summary>
    public class SceneEditorsPhone
    {
        [Fact]
        public void Job27And24_TheDescribeSheetClosesTwiceAndALibraryPatchIsPavedSavedAndRestored()
        {
            // The bathroom (not the demo kitchen other jobs use): its description, then the editor's patch mode.
            const string bar = "scene(Clone)/FunctionGroup/Root/Tween/Bar/Mesh";
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Category/_space\nwait 1\n"
                + "tap Design(Clone)/Category/Items/Item(Clone)#3\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\n"
                + "tap scene(Clone)/_describe\nwait 1\nscreen\ntap scene(Clone)/Describe/_close\nwait 1.5\nscreen\n"
                + "tap scene(Clone)/_describe\nwait 1\nscreen\ntap scene(Clone)/Describe/_close\nwait 1.5\nscreen\n"
                + "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\nscreen\n"
                + "tap " + bar + "\nwait 1\nscreen\ntap scene(Clone)/MeshPanel/Root/Meshes/List/Item\nwait 1\ntap Floor_1\nwait 1\ntap " + bar + "\nwait 1\n"
                + "tap Plane\nwait 2\ntap scene(Clone)/_scheme\nwait 2\nhold scene(Clone)/SchemePanel/Root/Schemes/Scheme1\nwait 0.5\n"
                + "type scene(Clone)/SchemePanel/Input/Name 新面片\ntap scene(Clone)/SchemePanel/Input/Confirm\nwait 3\n"
                + "tap " + bar + "\nwait 1\ntap Plane\nwait 1\ntap scene(Clone)/MeshControlContentPanel/Root/Delete\nwait 1\ntap " + bar + "\nwait 1\ntap Plane\nwait 1\n"
                + "tap scene(Clone)/SchemePanel/Root/Schemes/Scheme1\nwait 3\ntap " + bar + "\nwait 1\ntap Plane\nwait 1\nscreen");
            // The sheet slides in with the room's description, and closes each time it is opened.
            Assert.Contains("label scene(Clone)/Describe/_content: 中式卫生间", app.Screen(0));
            Assert.DoesNotContain(app.Screen(1), l => l.Contains("/Describe/"));
            Assert.Contains("label scene(Clone)/Describe/_content: 中式卫生间", app.Screen(2));
            Assert.DoesNotContain(app.Screen(3), l => l.Contains("/Describe/"));
            // The patch library lists the patch shapes.
            Assert.Equal(new[] { "Plane", "BDX_1", "BDX_2", "PlaneAndBDX_1", "PlaneAndBDX_2" },
                app.Screen(5).Where(l => l.StartsWith("label scene(Clone)/MeshPanel/Root/Meshes/List/")).Select(l => l.Split(": ")[1]));
            // The picked shape, drawn on the tapped floor as the room's first patch and paved, is kept in the scheme.
            string product = app.Screen(4).Single(l => l.StartsWith("label scene(Clone)/ProductPanel/Root/Products/List/Item/_name: ")).Split(": ")[1];
            string id = ServerTables.RowsAsText("schemes").Last(r => r["name"] == "新面片")["id"];
            JsonElement plane = JsonDocument.Parse(File.ReadAllText(Path.Combine(Server.Data, "files/schemes", id + ".json"))).RootElement
                .GetProperty("List").EnumerateArray().Single(a => a.GetProperty("AreaName").GetString() == "Plane");
            Assert.StartsWith("DM", plane.GetProperty("MeshName").GetString());
            Assert.Equal("Plane", plane.GetProperty("AreaType").GetString());
            Assert.Equal(1, plane.GetProperty("Index").GetInt32());
            Assert.Equal(1.0, plane.GetProperty("SizeX").GetDouble());
            Assert.Equal(product, plane.GetProperty("NewProductList")[0].GetProperty("good").GetProperty("name").GetString());
            // Deleted, it is gone; the scheme restores it as a patch that patch mode selects again.
            Assert.Single(app.Output, "no active object Plane");
            Assert.Contains("button scene(Clone)/MeshControlContentPanel/Root/Copy", app.Screen());
        }
    }

    public class SceneEditorsIpad
    {
        [Fact]
        public void Job09To27_TheIpadsGapColourDescribeSheetLibraryPatchAndPrint()
        {
            const string room = "wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
                + "tap My(Clone)/LoginRegister/Login\nwait 0.5\ntype LoginView(Clone)/Account demo\ntype LoginView(Clone)/Password 123456\n"
                + "tap LoginView(Clone)/Login\nwait 2.5\ntap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Cover\nwait 1.5\n"
                + "tap SceneCardCoverView(Clone)/Covers/Item\nwait 1.5\ntap RecommendSceneView(Clone)/Scenes/Item1\nwait 2.5\n";
            const string gap = "SceneView(Clone)/TileGap/Root/";
            App app = App.Run(room + "tap SceneView(Clone)/Products/Scroll/List/Item\nwait 1\ntap Floor_1\nwait 2\n"
                + "tap SceneView(Clone)/Functions/_gap\nwait 0.5\ntap Floor_1\nwait 2\ntap " + gap + "CurrentColor\nwait 2\nscreen\n"
                + "tap " + gap + "Colors/Grid/BrickColor(Clone)#2\nwait 0.5\ntap " + gap + "V\nwait 0.5\ntap " + gap + "Horizontal\nwait 0.5\nscreen\n"
                + "tap " + gap + "Close\nwait 1.5\ntap SceneView(Clone)/Functions/_gap\nwait 0.5\n"
                + "tap SceneView(Clone)/_describe\nwait 1\nscreen\ntap SceneView(Clone)/Describe/Root/Window\nwait 1\n"
                + "tap SceneView(Clone)/_describe\nwait 1\ntap SceneView(Clone)/Describe/Root/Window\nwait 1\nscreen\n"
                + "tap SceneView(Clone)/Functions/_meshLeft\nwait 1\ntap SceneView(Clone)/Mesh/Root/Meshes/List/Item#4\nwait 1\ntap Floor_1\nwait 1\n"
                + "tap Plane\nwait 1\nscreen\ntap SceneView(Clone)/Functions/_meshLeft\nwait 1\n"
                + "tap SceneView(Clone)/Functions/_save\nwait 1\ntype TitleInputContentBtns(Clone)/_input 平板打印\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap SceneView(Clone)/QrCode/Root/Print\nwait 1.5\nscreen\ntap SceneView(Clone)/PrintPanel/Root/Back\nwait 1.5\nscreen", ipad: true);
            // Gap colours listed, the second picked, the staggered gap's direction title shown.
            string colour = app.Screen(0).Single(l => l.StartsWith("label " + gap + "Colors/Grid/BrickColor(Clone)#2/_name: ")).Split(": ")[1];
            Assert.Contains("label " + gap + "ColorName: " + colour, app.Screen(1));
            Assert.Contains("label " + gap + "DirectionTitle: 切割方向", app.Screen(1));
            // The describe sheet opens on its button with the room's description, and closes each time.
            Assert.Contains("label SceneView(Clone)/Describe/Root/Content: 明亮的现代客厅", app.Screen(2));
            Assert.DoesNotContain(app.Screen(3), l => l.Contains("/Describe/Root/"));
            // Patch mode: the library's shape drawn on the floor is picked as a patch, with its tools.
            Assert.Contains("button SceneView(Clone)/MeshControl/Root/Copy", app.Screen(4));
            Assert.DoesNotContain("no active object Plane", app.Output);
            // The saved panorama's QR code panel prints; back closes the print panel.
            Assert.Contains("button SceneView(Clone)/PrintPanel/Root/Back", app.Screen(5));
            Assert.DoesNotContain(app.Screen(6), l => l.Contains("PrintPanel"));
        }
    }
}
