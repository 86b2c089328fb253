using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>Issue 16: slips and missing joins, each driven as a user meets it.</summary>
    public class Slips16
    {
        internal const string IpadSignIn = "wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
            + "tap My(Clone)/LoginRegister/Login\nwait 0.5\ntype LoginView(Clone)/Account demo\ntype LoginView(Clone)/Password 123456\n"
            + "tap LoginView(Clone)/Login\nwait 2.5\n";

        static string Sex(string phone) { return JobTests1.Rows("guests").Single(g => g["mobile_phone"] == phone)["sex"]; }

        // Items 1, 2 and 7: the guide is recorded as seen; My's header follows the account signed in; a tryout account with
        // a store of its own reaches its team from the shop settings and adds, edits and deletes a sub-account.
        [Fact]
        public void Item01_02_07_TheGuideShowsOnceTheHeaderFollowsTheAccountAndATryoutShopKeepsATeam()
        {
            App app = App.Run(Jobs15To27.SignIn + "screen\ntap My(Clone)/Members/Info/Personal\nwait 1\ntap My_Personal(Clone)/Quit\nwait 1.5\n"
                + "tap My(Clone)/Tourists/Logo/Login\nwait 1\ntype My_Login(Clone)/Account trial\ntype My_Login(Clone)/Password 123456\n"
                + "tap My_Login(Clone)/Login\nwait 3\ntap TitleIconContentBtns(Clone)/No\nwait 2\nscreen");
            Assert.Contains("label My(Clone)/Members/Info/UserName: demo", app.Screen(0));
            Assert.Contains("label My(Clone)/Members/Info/Grade: 白银会员", app.Screen(0));
            Assert.Contains("label My(Clone)/Members/Info/UserName: trial", app.Screen(1));
            Assert.Contains("label My(Clone)/Members/Info/Grade: 普通会员", app.Screen(1));

            const string add = "My_AddSubaccount(Clone)/", info = "My_SubaccountInfo(Clone)/", row = "My_SubaccountList(Clone)/Scroll/Accounts/Account(Clone)";
            app = App.Run("wait 3\nscreen\ntap ViewExchange(Clone)/My\nwait 2\ntap My(Clone)/Members/Info/ShopSet\nwait 2\ntap My_ShopSet(Clone)/_team\nwait 2\n"
                + "tap My_SubaccountList(Clone)/_add\nwait 1\ntype " + add + "_account trial16\ntype " + add + "_phone 13916160010\ntype " + add + "_name 王五\n"
                + "type " + add + "_address 佛山\ntype " + add + "_password 654321\ntype " + add + "_passwordAgain 654321\ntap " + add + "_confirm\nwait 4\n"
                + "tap TitleBtns(Clone)/No\nwait 3\ntap " + row + "\nwait 2\ntype " + info + "_address 顺德\ntap " + info + "_confirm\nwait 3\nscreen\n"
                + "tap " + row + "\nwait 2\ntap " + info + "_delete\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3", dataDir: app.DataDir);
            Assert.Contains("view Design(Clone)", app.Screen(0));
            Assert.DoesNotContain(app.Screen(0), l => l.StartsWith("view GuidePanel"));
            Assert.Contains("label " + row + "/_address: 顺德", app.Screen(1));
            Assert.DoesNotContain(JobTests1.Rows("accounts"), a => a["username"] == "trial16");
        }

        // Item 3: the iPad's register panel requests the code, so the right code is taken at once; the finish then makes the account.
        [Fact]
        public void Item03_TheIpadRegisterPanelRequestsTheCodeAndTheFinishClosesItsLoading()
        {
            App app = App.Run("wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
                + "tap My(Clone)/LoginRegister/Register\nwait 1\ntype RegisteredPanel(Clone)/Phone 13916160011\ntap RegisteredPanel(Clone)/GetCode\nwait 2\n"
                + "type InputVerificationCodePanel(Clone)/Code/Input 123456\ntap InputVerificationCodePanel(Clone)/Confirm\nwait 2\nscreen\n"
                + "type FinishRegisteredPanel(Clone)/Name ipad16\ntype FinishRegisteredPanel(Clone)/Password 123456\ntap FinishRegisteredPanel(Clone)/Finish\nwait 2\nscreen", ipad: true);
            Assert.Contains("view FinishRegisteredPanel(Clone)", app.Screen(0));
            // The account is made and the loading that the finish shows closes over the My view.
            Assert.Contains(JobTests1.Rows("accounts"), a => a["username"] == "ipad16");
            Assert.DoesNotContain(app.Screen(), l => l.StartsWith("view Loading"));
        }

        // Items 4, 5 and 9 (iPad): a style with no case closes the loading over blank cards; a room opened from a space case
        // closes it too; the editor's save uploads the panorama and hands its QR code to the panel, which saves it.
        [Fact]
        public void Item04_05_09_IpadCoversCloseTheLoadingAndTheSavePanelHoldsTheNewPanorama()
        {
            App app = App.Run(IpadSignIn + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Cover\nwait 1.5\n"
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
            Assert.Contains(JobTests1.Rows("panoramas"), r => r["name"] == "平板保存全景");
            Assert.StartsWith("平板保存全景_", Path.GetFileName(Directory.GetFiles(Path.Combine(app.DataDir, "Gallery")).Single()));
        }

        // Item 6: editing a customer keeps the sex, on the phone and on the iPad, where a sex tapped is the one sent and kept.
        [Fact]
        public void Item06_EditingACustomerKeepsOrSetsTheSex()
        {
            App.Run(Jobs15To27.SignIn + "tap My(Clone)/Members/Function/Guest\nwait 2\ntap Guest(Clone)/_addGuest\nwait 1\n"
                + "type GuestAdd(Clone)/Name 孙女士\ntype GuestAdd(Clone)/Phone 13916160012\ntap GuestAdd(Clone)/Girl\ntap GuestAdd(Clone)/Confirm\nwait 2\n"
                + "tap TitleContentBtns(Clone)/No\nwait 2\ntap Guest(Clone)/Guests/List/Item\nwait 2\n"
                + "type GuestDetails(Clone)/_addressInput 南海区\ntap GuestDetails(Clone)/_save\nwait 2");
            Assert.Equal("2", Sex("13916160012"));

            const string open = "tap MyGuestView(Clone)/Guests/List/Item\nwait 2\n";
            App.Run(IpadSignIn + "tap My(Clone)/_guest\nwait 2\ntap MyGuestView(Clone)/_addGuest\nwait 1.5\ntype AddGuestView(Clone)/_name 赵女士\n"
                + "type AddGuestView(Clone)/_phone 13916160013\ntap AddGuestView(Clone)/_girl\ntap AddGuestView(Clone)/_sure\nwait 3\ntap TitleBtns(Clone)/No\nwait 2\n"
                + open + "tap GuestInfoView(Clone)/_man\ntap GuestInfoView(Clone)/_save\nwait 3\n"
                + open + "type GuestInfoView(Clone)/_addressInput 顺德区\ntap GuestInfoView(Clone)/_save\nwait 3", ipad: true);
            var row = JobTests1.Rows("guests").Single(g => g["mobile_phone"] == "13916160013");
            Assert.Equal(("顺德区", "1"), (row["address"], row["sex"]));
        }

        // Items 8 and 9 (phone): a scheme saved after restoring one holds the restored area; the editor's save uploads the
        // panorama and hands its QR code to the panel, whose save and print act on it.
        [Fact]
        public void Item08_09_ARestoredSchemeIsSavedAgainAndTheSavePanelHoldsTheNewPanorama()
        {
            const string schemes = "scene(Clone)/SchemePanel/Root/Schemes/", qr = "ShareTo_ShowQRCode(Clone)/Root/";
            App app = App.Run(Jobs15To27.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item#3\nwait 2\n"
                + "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\n"
                + "tap Floor_1\nwait 2\ntap scene(Clone)/_scheme\nwait 2\nhold " + schemes + "Scheme1\nwait 0.5\ntype scene(Clone)/SchemePanel/Input/Name 卫浴方案\n"
                + "tap scene(Clone)/SchemePanel/Input/Confirm\nwait 3\ntap " + schemes + "Scheme1\nwait 3\ntap scene(Clone)/_scheme\nwait 2\n"
                + "hold " + schemes + "Scheme2\nwait 0.5\ntype scene(Clone)/SchemePanel/Input/Name 卫浴方案二\ntap scene(Clone)/SchemePanel/Input/Confirm\nwait 3\n"
                + "tap scene(Clone)/SchemePanel/Root/Close\nwait 1\ntap scene(Clone)/FunctionGroup/Root/Tween/Bar/Save\nwait 1\n"
                + "type TitleInputContentBtns(Clone)/_input 卫浴全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 5\n"
                + "tap " + qr + "_save\nwait 1\nscreen\ntap " + qr + "_print\nwait 1\nscreen");
            string id = JobTests1.Rows("schemes").Single(r => r["name"] == "卫浴方案二")["id"];
            JsonElement area = JsonDocument.Parse(File.ReadAllText(Path.Combine(Server.Data, "files/schemes", id + ".json"))).RootElement
                .GetProperty("List").EnumerateArray().Single();
            Assert.Equal("Floor_1", area.GetProperty("AreaName").GetString());
            Assert.Equal("正铺", area.GetProperty("PavingType").GetProperty("name").GetString());
            Assert.Contains("label Prompt(Clone)/_content: 图片已保存到本地相册", app.Screen(0));
            Assert.StartsWith("卫浴全景_", Path.GetFileName(Directory.GetFiles(Path.Combine(app.DataDir, "Gallery")).Single()));
            Assert.Contains("view ShareTo_PrintQRCode(Clone)", app.Screen(1));
        }

        // The iPad order car shows none of the templates its panels copy.
        [Fact]
        public void TheIpadCartShowsNoTemplateRows()
        {
            App app = App.Run(IpadSignIn + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/OrderCar\nwait 1\nscreen", ipad: true);
            Assert.Contains("view CartView(Clone)", app.Screen());
            Assert.DoesNotContain(app.Screen(), l => l.Contains("CartView(Clone)/Item/") || l.Contains("CartView(Clone)/Quotation/Item") || l.Contains("CartView(Clone)/Clients/Item"));
        }

        // With no purchase records (a fresh server's shop), the records screen of either layout shows no blank rows.
        [Fact]
        public void NoPurchaseRecordsShowNoBlankRowsOnEitherLayout()
        {
            Server.Launch("server-records-", null, out string url, out _);
            App phone = App.Run(Jobs15To27.SignIn + "tap My(Clone)/Members/Function/Buy\nwait 2\ntap My_BuyService(Clone)/BuyRecord\nwait 2\nscreen", serverUrl: url);
            App ipad = App.Run(IpadSignIn + "tap My(Clone)/_buyService\nwait 2\ntap BuyServiceView(Clone)/Record\nwait 2\nscreen", ipad: true, serverUrl: url);
            Assert.Contains("view My_BuyRecord(Clone)", phone.Screen());
            Assert.DoesNotContain(phone.Screen(), l => l.Contains("Records/List/Item"));
            Assert.Contains("view BuyRecordView(Clone)", ipad.Screen());
            Assert.DoesNotContain(ipad.Screen(), l => l.Contains("Records/List/Item"));
        }

        // iPad: the package screen fills its four tiles from the four grades, and the fourth is ordered.
        [Fact]
        public void TheIpadPackageScreenShowsFourGradesAndTheFourthIsOrdered()
        {
            const string view = "VIPPackageView(Clone)/";
            App app = App.Run(IpadSignIn + "tap My(Clone)/_buyService\nwait 2\ntap BuyServiceView(Clone)/Vip\nwait 1\nscreen\n"
                + "tap " + view + "Packages/Package4\ntap " + view + "AliPay\ntap " + view + "_goPay\nwait 1", ipad: true);
            Assert.Contains("label " + view + "Packages/Package3/_subaccount: 一年钻石会员", app.Screen(0));
            Assert.Contains("label " + view + "Packages/Package4/_subaccount: 一年至尊会员", app.Screen(0));
            Assert.Single(JobTests1.Rows("orders"), o => o["_store"] == "1" && o["grade_id"] == "5" && o["pay_code"] == "alipay");
        }

        // My designs, kept hidden between visits, lists the panorama made since its last opening (phone, iPad).
        [Fact]
        public void MyDesignsListsThePanoramaMadeSinceItsLastOpening()
        {
            App app = App.Run(Jobs15To27.SignIn + "tap ViewExchange(Clone)/MyDesign\nwait 2\ntap ViewExchange(Clone)/Design\nwait 1.5\n"
                + "tap Design(Clone)/Scenes/List/Item\nwait 2\ntap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\n"
                + "tap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\ntap Floor_1\nwait 2\ntap scene(Clone)/_share\nwait 1\n"
                + "type TitleInputContentBtns(Clone)/_input 再访手机全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\ntap scene(Clone)/ShareTo/Root/WeChat\nwait 1\n"
                + "tap scene(Clone)/ShareTo/Root/Cancel\nwait 1\ntap scene(Clone)/_backPortrait\nwait 1.5\ntap scene(Clone)/_back\nwait 1.5\n"
                + "tap ViewExchange(Clone)/MyDesign\nwait 2\nscreen");
            Assert.Contains(app.Screen(), l => l.StartsWith("label MyDesign(Clone)/Designs/Grid/Pano(Clone)") && l.EndsWith("/_name: 再访手机全景"));
            app = App.Run(IpadSignIn + "tap My(Clone)/_myDesgin\nwait 2\ntap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Design\nwait 1.5\n"
                + "tap DesignView(Clone)/Scenes/List/Item\nwait 3\ntap SceneView(Clone)/Products/Scroll/List/Item\nwait 1\ntap Floor_1\nwait 2\n"
                + "tap SceneView(Clone)/Functions/_save\nwait 1\ntype TitleInputContentBtns(Clone)/_input 再访平板全景\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap SceneView(Clone)/_back\nwait 1.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 1\n"
                + "tap My(Clone)/_myDesgin\nwait 2\nscreen", ipad: true);
            Assert.Contains(app.Screen(), l => l.StartsWith("label MyDesignView(Clone)/Designs/Grid/Pano(Clone)") && l.EndsWith("/_name: 再访平板全景"));
        }

        // The editor's save uploads the panorama once its faces are written, so each of fifteen saves in a row
        // reaches the QR code panel, on an iPad and at the same time on a phone of the same shop (an own server, the shop's slots made 30).
        [Fact]
        public void TheEditorsSavesInARowEachUploadOnceTheFacesAreWritten()
        {
            Server.Launch("server-saves-", d => File.WriteAllText(Path.Combine(d, "stores.json"), JsonNode.Parse(File.ReadAllText(Path.Combine(
                System.AppContext.BaseDirectory, "data", "shop.json")))["stores"].ToJsonString().Replace("\"pano_quota\":\"20\"", "\"pano_quota\":\"30\"")), out string url, out _);
            string phone = "tap scene(Clone)/FunctionGroup/Root/Tween/Bar/Save\nwait 0.3\ntap TitleInputContentBtns(Clone)/Yes\nwait 1\n"
                + "tap ShareTo_ShowQRCode(Clone)/Root/_cancel\nwait 0.3\n";
            string ipad = "tap SceneView(Clone)/Functions/_save\nwait 0.3\ntap TitleInputContentBtns(Clone)/Yes\nwait 1\ntap SceneView(Clone)/QrCode/Root/Cancel\nwait 0.3\n";
            Task<App> pad = Task.Run(() => App.Run(IpadSignIn + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Cover\nwait 1.5\n"
                + "tap SceneCardCoverView(Clone)/Covers/Item\nwait 1.5\ntap RecommendSceneView(Clone)/Scenes/Item1\nwait 2.5\n" + string.Concat(Enumerable.Repeat(ipad, 15)),
                ipad: true, serverUrl: url));
            App app = App.Run(Jobs15To27.SignIn.Replace("Account demo", "Account demo01") + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\n"
                + "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\n" + string.Concat(Enumerable.Repeat(phone, 15)), serverUrl: url);
            Assert.DoesNotContain(app.Output, l => l.StartsWith("no active object"));
            Assert.DoesNotContain(pad.Result.Output, l => l.StartsWith("no active object"));
        }
    }
}
