using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    /// <summary>Scene cards and the iPad's style covers (job 13): a card captured to the album; covers that close their loading, and the editor's save panel with the new panorama; a style's pages end at the fifth case.</summary>
    public class SceneCards
    {
        [Fact]
        public void Job13_ASceneCardIsCapturedTurnedAQuarterIntoTheGallery()
        {
            App app = App.Run(SignInScripts.Guide + "tap ViewExchange(Clone)/Main\nwait 2\ntap SceneCardCoverView(Clone)/Cards/List/Item\nwait 2\n"
                + "tap SceneCardView(Clone)/_captureBtn\nwait 0.5\nscreen");
            Assert.Contains("label Prompt(Clone)/_content: 图片已保存到相册", app.Screen());
            var tex = new UnityEngine.Texture2D(2, 2);
            Assert.True(UnityEngine.ImageConversion.LoadImage(tex, File.ReadAllBytes(Directory.GetFiles(Path.Combine(app.DataDir, "Gallery")).Single())));
            // The 1080x1920 phone screen is saved as 1920x1080.
            Assert.Equal((1920, 1080), (tex.width, tex.height));
        }

        // iPad: a style with no case closes the loading over blank cards; a room opened from a space case
        // closes it too; the editor's save uploads the panorama and hands its QR code to the panel, which saves it.
        [Fact]
        public void IpadCoversCloseTheLoadingAndTheSavePanelHoldsTheNewPanorama()
        {
            App app = App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Cover\nwait 1.5\n"
                + "tap SceneCardCoverView(Clone)/Covers/Item#2\nwait 2\nscreen\ntap RecommendSceneView(Clone)/_back\nwait 1\n"
                + "tap SceneCardCoverView(Clone)/Covers/Space\nwait 1.5\ntap SceneCardCoverView(Clone)/Covers/Item\nwait 1.5\n"
                + "tap RecommendSceneView(Clone)/Scenes/Item1\nwait 3\nscreen\ntap SceneView(Clone)/Functions/_save\nwait 1\n"
                + "type TitleInputContentBtns(Clone)/_input 平板保存全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 4\n"
                + "tap SceneView(Clone)/QrCode/Root/Save\nwait 1\nscreen", ipad: true);
            Assert.Contains("view RecommendSceneView(Clone)", app.Screen(0));
            Assert.DoesNotContain(app.Screen(0), l => l.StartsWith("view Loading"));
            Assert.Contains("view SceneView(Clone)", app.Screen(1));
            Assert.DoesNotContain(app.Screen(1), l => l.StartsWith("view Loading"));
            Assert.Contains("label Prompt(Clone)/_content: 您的二维码已保存到本地相册", app.Screen(2));
            Assert.Contains(ServerTables.RowsAsText("panoramas"), r => r["name"] == "平板保存全景");
            Assert.StartsWith("平板保存全景_", Path.GetFileName(Directory.GetFiles(Path.Combine(app.DataDir, "Gallery")).Single()));
        }

        // iPad: a style with seven cases shows five, and the forward arrow goes on the fifth page (an own server).
        [Fact]
        public void IpadStylePagesEndAtTheFifthCase()
        {
            Server.Launch("server-cases-", d =>
            {
                JsonNode styles = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data", "shop.json")))["style_cases"];
                JsonArray cases = styles[0]["case_list"].AsArray();
                for (int i = 0; i < 6; i++) cases.Add(cases[0].DeepClone());
                File.WriteAllText(Path.Combine(d, "style_cases.json"), styles.ToJsonString());
            }, out string url, out _);
            string next = "tap RecommendSceneView(Clone)/_toNext\nwait 1\n";
            App app = App.Run(SignInScripts.IpadSignIn + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Cover\nwait 1.5\n"
                + "tap SceneCardCoverView(Clone)/Covers/Item\nwait 1.5\n" + next + next + next + next + "screen", ipad: true, serverUrl: url);
            Assert.Contains("button RecommendSceneView(Clone)/ToLast", app.Screen());
            Assert.DoesNotContain("button RecommendSceneView(Clone)/_toNext", app.Screen());
        }
    }
}
