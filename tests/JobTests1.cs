using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 1 to 14 of JOBS.md, each run as a user runs it.</summary>
    public class JobTests1
    {
        // The phone shows its first-run guide on every start; past it, the catalogue and the tab bar.
        const string Guide = "wait 1.5\ntap GuidePanel/Root/Page3/Finish\nwait 0.5\n";
        const string SignIn = Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Login\nwait 0.5\n"
            + "type My_Login(Clone)/Account demo\ntype My_Login(Clone)/Password 123456\ntap My_Login(Clone)/Login\nwait 2.5\n";

        static string Json(string table) { return File.ReadAllText(Path.Combine(Server.Data, table + ".json")); }
        /// <summary>The rows of a server table, each as field name to text.</summary>
        public static List<Dictionary<string, string>> Rows(string table)
        {
            return JsonDocument.Parse(Json(table)).RootElement.EnumerateArray()
                .Select(r => r.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ToString())).ToList();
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

        [Fact]
        public void Job02_SignInRemembersTheAccountAndSignOutEndsTheToken()
        {
            App app = App.Run(SignIn + "screen");
            Assert.Contains("label My(Clone)/_name: 示例瓷砖店", app.Screen());
            Assert.Contains(Rows("tokens"), r => r["user_id"] == "1");
            // Started again, the device signs in by itself; then the user signs out.
            app = App.Run("wait 2\ntap ViewExchange(Clone)/My\nwait 2\nscreen\ntap My(Clone)/Members/Info/Personal\nwait 1\ntap My_Personal(Clone)/Quit\nwait 1.5\nscreen", dataDir: app.DataDir);
            Assert.Contains("label My(Clone)/_name: 示例瓷砖店", app.Screen(0));
            Assert.Contains("button My(Clone)/Tourists/Logo/Login", app.Screen(1));
            Assert.DoesNotContain(Rows("tokens"), r => r["user_id"] == "1");
        }

        [Fact]
        public void Job03_RegisterMakesTheAccountOnTheServer()
        {
            App app = App.Run(Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Register\nwait 0.5\n"
                + "type GetVerificationCode(Clone)/Phone 13900000301\ntap GetVerificationCode(Clone)/GetCode\nwait 1.5\n"
                + "type ConfirmVerificationCode(Clone)/Code/Input 123456\ntap ConfirmVerificationCode(Clone)/Affirm\nwait 1.5\n"
                + "type My_RegisterPerfectInfo(Clone)/User tester301\ntype My_RegisterPerfectInfo(Clone)/Password abc12345\n"
                + "tap My_RegisterPerfectInfo(Clone)/Affirm\nwait 2\nscreen");
            Assert.Contains("view My_Login(Clone)", app.Screen());
            // The app sends the password's MD5 and the verified phone number.
            var a = Rows("accounts").Single(r => r["username"] == "tester301");
            Assert.Equal("d6b0ab7f1c8ab8f514db9a6d85de160a", a["password"]);
            Assert.Equal("13900000301", a["phone_number"]);
        }

        static string ResetPassword(string phone, string password)
        {
            return Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Login\nwait 0.5\ntap My_Login(Clone)/Forgot\nwait 0.5\n"
                + "type GetVerificationCode(Clone)/Phone " + phone + "\ntap GetVerificationCode(Clone)/GetCode\nwait 1.5\n"
                + "type ConfirmVerificationCode(Clone)/Code/Input 123456\ntap ConfirmVerificationCode(Clone)/Affirm\nwait 1.5\n"
                + "type ChangePassword(Clone)/Password " + password + "\ntype ChangePassword(Clone)/PasswordAgain " + password + "\n"
                + "tap ChangePassword(Clone)/Confirm\nwait 1.5\n";
        }

        [Fact]
        public void Job04_ForgottenPasswordIsResetOnTheServer()
        {
            try
            {
                App.Run(ResetPassword("13800000001", "abc12345"));
                Assert.Equal("d6b0ab7f1c8ab8f514db9a6d85de160a", Rows("accounts").Single(r => r["username"] == "demo01")["password"]);
            }
            finally { App.Run(ResetPassword("13800000001", "123456")); }
            Assert.Equal("e10adc3949ba59abbe56e057f20f883e", Rows("accounts").Single(r => r["username"] == "demo01")["password"]);
        }

        static string[] Products(List<string> screen)
        {
            return screen.Where(l => l.StartsWith("label ProductView(Clone)/Products/List/")).Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
        }

        [Fact]
        public void Job05_ACategoryAndASearchListTheirProductsAndTheSearchIsRemembered()
        {
            App app = App.Run(Guide + "tap ProductView(Clone)/Filtrate\nwait 1\ntap ProductView(Clone)/Filter/Root/Panel/Categories/Item(Clone)#2\nwait 1.5\nscreen\n"
                + "tap ProductView(Clone)/Filter/Root/Panel/Categories/Item(Clone)\nwait 1\ntap ProductView(Clone)/Search\nwait 1\nenter SearchPanel(Clone)/Search 仿古\nwait 1.5\nscreen\n"
                + "tap SearchPanel(Clone)/_cancel\nwait 0.5\ntap ProductView(Clone)/Search\nwait 1\nscreen");
            // A category holds its own products and its sub-categories'.
            Assert.Equal(new[] { "米黄仿古砖", "灰色仿古砖", "浅灰墙砖" }, Products(app.Screen(0)));
            Assert.Contains("label ProductView(Clone)/Filter/Root/Panel/_title: 仿古砖", app.Screen(0));
            Assert.Equal(new[] { "米黄仿古砖", "灰色仿古砖" }, Products(app.Screen(1)));
            Assert.Contains("label SearchPanel(Clone)/History/HistoryItem(Clone)/_text: 仿古", app.Screen(2));
        }

        [Fact]
        public void Job06_DetailsShowTheProductAndFavouriteReachesTheServer()
        {
            App app = App.Run(SignIn + "tap ViewExchange(Clone)/Product\nwait 1\ntap ProductView(Clone)/Products/List/Item#2\nwait 1.5\n"
                + "tap ProductDetails(Clone)/_favorite\nwait 1.5\nscreen");
            Assert.Contains("label ProductDetails(Clone)/_name: 灰色仿古砖", app.Screen());
            Assert.Contains("label ProductDetails(Clone)/_price: 62", app.Screen());
            Assert.Contains(Rows("favorites"), r => r["id"] == "2" && r["_user"] == "1");
        }

        [Fact]
        public void Job08_ARecommendedRoomIsDownloadedToTheDevice()
        {
            App app = App.Run(Guide + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\nscreen");
            // The room opens (an empty room from the placeholder bundle) and the preview screen comes up.
            Assert.Contains("view scene(Clone)", app.Screen());
            // The first room of the list (use counts of earlier runs order it) is kept on the device.
            string[] rooms = Directory.GetFiles(Path.Combine(app.DataDir, "Official/Asset/RoomScene"), "room_*");
            Assert.True(rooms.Length == 1 && new FileInfo(rooms[0]).Length > 0);
        }

        [Fact]
        public void Job12_AProductIsSharedToWeChat()
        {
            App app = App.Run(SignIn + "tap ViewExchange(Clone)/Product\nwait 1\ntap ProductView(Clone)/Products/List/Item\nwait 1.5\n"
                + "tap ProductDetails(Clone)/_share\nwait 0.5\ntap ProductDetails(Clone)/SharePanel/_wechat\nwait 1.5\nscreen");
            Assert.Contains("label Prompt(Clone)/_content: 分享成功", app.Screen());
        }

        [Fact]
        public void Job13_ASceneCardIsCapturedTurnedAQuarterIntoTheGallery()
        {
            App app = App.Run(Guide + "tap ViewExchange(Clone)/Main\nwait 2\ntap SceneCardCoverView(Clone)/Cards/List/Item\nwait 2\n"
                + "tap SceneCardView(Clone)/_captureBtn\nwait 0.5\nscreen");
            Assert.Contains("label Prompt(Clone)/_content: 图片已保存到相册", app.Screen());
            var tex = new UnityEngine.Texture2D(2, 2);
            Assert.True(UnityEngine.ImageConversion.LoadImage(tex, File.ReadAllBytes(Directory.GetFiles(Path.Combine(app.DataDir, "Gallery")).Single())));
            // The 1080x1920 phone screen is saved as 1920x1080.
            Assert.Equal((1920, 1080), (tex.width, tex.height));
        }

        [Fact]
        public void Job14_AQuotationPricesTheOrderedProducts()
        {
            const string row = "QuotationView(Clone)/Scroll/_parent/_prefab(Clone)/";
            App app = App.Run(SignIn + "tap ViewExchange(Clone)/Product\nwait 1\ntap ProductView(Clone)/Products/List/Item\nwait 1.5\n"
                + "tap ProductDetails(Clone)/AddOrderCar\nwait 0.5\ntap ProductDetails(Clone)/_back\nwait 0.5\n"
                + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Members/Function/OrderCar\nwait 1.5\ntap OrderCar(Clone)/_order\nwait 2\n"
                + "type " + row + "_editor/_numInput 10\nwait 0.5\ntap " + row + "_editor/_plus\nwait 0.5\nscreen");
            Assert.Contains("label " + row + "_name: 600x600-米黄仿古砖", app.Screen());
            Assert.Contains("label " + row + "_total: ¥638.00", app.Screen());
            Assert.Contains("label QuotationView(Clone)/_mAllMoney: ¥638.00 元", app.Screen());
        }
    }
}
