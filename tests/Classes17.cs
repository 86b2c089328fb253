using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Issue 17, items 1 to 5: the screens whose filling classes were missing, by taps from the start.</summary>
    public class Classes17Screens
    {
        const string Guide = "wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\n";

        [Fact]
        public void Item1_AStoreQuotationIsBoundToTheCustomerChosenFromTheAccountsCustomers()
        {
            const string row = "QuotationGuest(Clone)/Guests/Grid/Guest(Clone)";
            App app = App.Run(Jobs15To27.SignIn + "tap My(Clone)/Members/Function/Guest\nwait 2\ntap Guest(Clone)/_addGuest\nwait 1\n"
                + "type GuestAdd(Clone)/Name 林报价\ntype GuestAdd(Clone)/Phone 13911117001\ntap GuestAdd(Clone)/Confirm\nwait 2\ntap TitleContentBtns(Clone)/No\nwait 2\n"
                + "tap Guest(Clone)/_back\nwait 1\ntap ViewExchange(Clone)/Product\nwait 1\ntap ProductView(Clone)/Products/List/Item\nwait 1.5\n"
                + "tap ProductDetails(Clone)/AddOrderCar\nwait 0.5\ntap ProductDetails(Clone)/_back\nwait 0.5\ntap ViewExchange(Clone)/My\nwait 0.5\n"
                + "tap My(Clone)/Members/Function/OrderCar\nwait 1.5\ntap OrderCar(Clone)/_order\nwait 2\ntap QuotationView(Clone)/Share\nwait 2\nscreen\n"
                + "tap " + row + "\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 2\nscreen");
            // The newest customer first, then the seeded ones.
            Assert.Equal(new[] { "林报价", "陈女士", "王先生" }, app.Screen(0).Where(l => l.StartsWith("label " + row) && l.Contains("/_name: ")).Select(l => l.Split(": ")[1]));
            Assert.Contains("view QuotationView(Clone)", app.Screen());
            Assert.DoesNotContain("view QuotationGuest(Clone)", app.Screen());
            string guest = JobTests1.Rows("guests").Single(g => g["mobile_phone"] == "13911117001")["id"];
            Assert.Contains(JobTests1.Rows("quotations"), q => q["guest_id"] == guest);
        }

        [Fact]
        public void Item2_TheChosenLanguageIsKeptForTheNextStart()
        {
            const string language = "tap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/_setting\nwait 1\ntap Set(Clone)/_language\nwait 1\n";
            App app = App.Run(Guide + language + "tap Language(Clone)/English\nwait 1\nscreen");
            Assert.Contains("view Set(Clone)", app.Screen());
            Assert.DoesNotContain("view Language(Clone)", app.Screen());
            // Started again on that device, the Language view ticks English (a tap on a hidden tick reports no active object).
            app = App.Run(Guide + language + "tap Language(Clone)/Chinese/Select\ntap Language(Clone)/English/Select", dataDir: app.DataDir);
            Assert.Contains("no active object Language(Clone)/Chinese/Select", app.Output);
            Assert.DoesNotContain("no active object Language(Clone)/English/Select", app.Output);
        }

        [Fact]
        public void Item3_ThePhonesHousesAreFilteredByTheChosenCityAndEstate()
        {
            const string area = "Design(Clone)/Houses/Area/";
            App app = App.Run(Guide + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/House\nwait 1.5\ntap " + area + "Button\nwait 1\n"
                + "tap " + area + "Root/Cities/City(Clone)#3\nwait 1.5\nscreen\ntap " + area + "Root/Estates/Estate(Clone)\nwait 1.5\nscreen");
            Assert.Equal(new[] { "全部", "北京", "佛山" }, app.Screen(0).Where(l => l.StartsWith("label " + area + "Root/Cities/")).Select(l => l.Split(": ")[1]));
            Assert.Equal(new[] { "禅城雅苑" }, app.Screen(0).Where(l => l.StartsWith("label " + area + "Root/Estates/")).Select(l => l.Split(": ")[1]));
            foreach (int n in new[] { 0, 1 })
                Assert.Equal(new[] { "126m²中式三室两厅" }, app.Screen(n).Where(l => l.StartsWith("label Design(Clone)/Houses/Scroll/List/") && l.Contains("/_name: "))
                    .Select(l => l.Split(": ")[1]));
            Assert.Contains("label " + area + "Button/_name: 禅城雅苑", app.Screen());
        }

        [Fact]
        public void Item4_APhonePanoramaIsListedInMyDesignsOpenedAndDeletedByALongPress()
        {
            const string pano = "MyDesign(Clone)/Designs/Grid/Pano(Clone)";
            App app = App.Run(Jobs15To27.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\n"
                + "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/ProductPanel/Root/Products/List/Item\nwait 2\n"
                + "tap Floor_1\nwait 2\ntap scene(Clone)/_share\nwait 1\ntype TitleInputContentBtns(Clone)/_input 手机我的设计\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap scene(Clone)/ShareTo/Root/WeChat\nwait 1\ntap scene(Clone)/ShareTo/Root/Cancel\nwait 1\ntap scene(Clone)/_backPortrait\nwait 1.5\n"
                + "tap scene(Clone)/_back\nwait 1.5\ntap ViewExchange(Clone)/MyDesign\nwait 2\nscreen\n"
                + "tap MyDesign(Clone)/Menu/Space\nwait 1\ntap MyDesign(Clone)/Menu/Items/Item(Clone)\nwait 1\nscreen\n"
                + "tap MyDesign(Clone)/Menu/Space\nwait 1\ntap MyDesign(Clone)/Menu/Items/Item\nwait 1\n"
                + "tap " + pano + "\nwait 4\nscreen\ntap FullShotPreview(Clone)/_back\nwait 1.5\nhold " + pano + "\nwait 0.5\ntap TitleBtns(Clone)/Yes\nwait 2\nscreen");
            Assert.Contains("label " + pano + "/_name: 手机我的设计", app.Screen(0));
            // The living room's panorama is not among the kitchen's.
            Assert.DoesNotContain(app.Screen(1), l => l.EndsWith(": 手机我的设计"));
            Assert.Contains("view FullShotPreview(Clone)", app.Screen(2));
            Assert.DoesNotContain(app.Screen(), l => l.EndsWith(": 手机我的设计"));
            Assert.DoesNotContain(JobTests1.Rows("panoramas"), r => r["name"] == "手机我的设计");
        }

        [Fact]
        public void Item4And5_AnIpadRoomRowOpensTheIpadSceneViewAndItsPanoramaIsOpenedAndDeletedInMyDesigns()
        {
            const string pano = "MyDesignView(Clone)/Designs/Grid/Pano(Clone)";
            App app = App.Run("wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
                + "tap My(Clone)/LoginRegister/Login\nwait 0.5\ntype LoginView(Clone)/Account demo\ntype LoginView(Clone)/Password 123456\n"
                + "tap LoginView(Clone)/Login\nwait 2.5\ntap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Design\nwait 1.5\n"
                + "tap DesignView(Clone)/Scenes/List/Item\nwait 3\nscreen\ntap SceneView(Clone)/Products/Scroll/List/Item\nwait 1\ntap Floor_1\nwait 2\n"
                + "tap SceneView(Clone)/Functions/_save\nwait 1\ntype TitleInputContentBtns(Clone)/_input 平板我的设计\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\n"
                + "tap SceneView(Clone)/_share\nwait 1\ntap SceneView(Clone)/ShareTo/Root/WeChat\nwait 1\ntap SceneView(Clone)/_back\nwait 1.5\nscreen\n"
                + "tap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 1\ntap My(Clone)/_myDesgin\nwait 2\nscreen\n"
                + "tap " + pano + "\nwait 4\nscreen\ntap FullshotView(Clone)/_back\nwait 1.5\nhold " + pano + "\nwait 0.5\ntap TitleBtns(Clone)/Yes\nwait 2\nscreen", ipad: true);
            // The room opens in the iPad's scene view (not the phone's), whose back leads to the design view.
            Assert.Contains("view SceneView(Clone)", app.Screen(0));
            Assert.DoesNotContain("view scene(Clone)", app.Screen(0));
            Assert.Contains("view DesignView(Clone)", app.Screen(1));
            Assert.Contains("label " + pano + "/_name: 平板我的设计", app.Screen(2));
            Assert.Contains("view FullshotView(Clone)", app.Screen(3));
            Assert.Contains("view MyDesignView(Clone)", app.Screen());
            Assert.DoesNotContain(app.Screen(), l => l.EndsWith(": 平板我的设计"));
            Assert.DoesNotContain(JobTests1.Rows("panoramas"), r => r["name"] == "平板我的设计");
        }
    }
}
