using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Phone screens of jobs 12, 17 and 19 whose prefabs now hold what their scripts read (issue 15).</summary>
    public class Prefabs15Phone2
    {
        [Fact]
        public void Job17_TheShopsAddressAndDescriptionEditorsSaveTheTypedText()
        {
            App.Run(Jobs15To27.SignIn.Replace("Account demo", "Account trial") + "tap TitleIconContentBtns(Clone)/No\nwait 2\n" +
                "tap My(Clone)/Members/Info/ShopSet\nwait 2\ntap My_ShopSet(Clone)/_info\nwait 2\n" +
                "tap My_SetShopInfo(Clone)/_addressEditor\nwait 1\ntype My_SetShopInfo(Clone)/Editor/_editorInput 示例路168号\ntap My_SetShopInfo(Clone)/Editor/_finish\nwait 1\n" +
                "tap My_SetShopInfo(Clone)/_discribeEditor\nwait 1\ntype My_SetShopInfo(Clone)/Editor/_editorInput 体验店的描述\n" +
                "tap My_SetShopInfo(Clone)/Editor/_closeEditor\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 1\n" +
                "tap My_SetShopInfo(Clone)/_save\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 3");
            var store = Jobs15To27.Rows("stores").Single(r => Jobs15To27.S(r, "id") == "3");
            Assert.Equal(("示例路168号", "体验店的描述"), (Jobs15To27.S(store, "address"), Jobs15To27.S(store, "description")));
        }

        [Fact]
        public void Job19_BuyingPanoramaSlotsOrdersTheCountTypedAndStepped()
        {
            // A newly registered store owner, so that no pending order of the demo store stands in the way.
            App app = App.Run("wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\ntap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/Tourists/Logo/Register\nwait 1\n" +
                "type GetVerificationCode(Clone)/Phone 13900001502\ntap GetVerificationCode(Clone)/GetCode\nwait 1.5\n" +
                "type ConfirmVerificationCode(Clone)/Code/Input 123456\nwait 1.5\n" +
                "type My_RegisterPerfectInfo(Clone)/User pbuyer1502\ntype My_RegisterPerfectInfo(Clone)/Password abc12345\ntap My_RegisterPerfectInfo(Clone)/Affirm\nwait 2\n" +
                "type My_Login(Clone)/Account pbuyer1502\ntype My_Login(Clone)/Password abc12345\ntap My_Login(Clone)/Login\nwait 3\n" +
                "tap My(Clone)/Members/Function/Buy\nwait 2\ntap My_BuyService(Clone)/FullView\nwait 2\n" +
                "type My_BuyPostionSubaccount(Clone)/Num 25\ntap My_BuyPostionSubaccount(Clone)/Add\ntap My_BuyPostionSubaccount(Clone)/Wechat\n" +
                "tap My_BuyPostionSubaccount(Clone)/Pay\nwait 3\nscreen");
            Assert.Contains("label My_BuyPostionSubaccount(Clone)/All: ￥260", app.Screen());
            string store = JobTests1.Rows("accounts").Single(a => a["username"] == "pbuyer1502")["store_id"];
            Assert.Contains(JobTests1.Rows("orders"), o => o["_store"] == store && o["service_type"] == "buy_pano" && o["product_number"] == "26"
                && o["total_price"] == "260" && o["pay_code"] == "wxpay" && o["state"] == "1");
        }

        [Fact]
        public void Job12_CancelClosesTheEditorsSavePanelAndBringsBackItsTools()
        {
            App app = App.Run(Jobs15To27.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\n" +
                "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/FunctionGroup/Root/Tween/Bar/Save\nwait 1\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\nscreen\n" +
                "tap ShareTo_ShowQRCode(Clone)/Root/_cancel\nwait 1.5\nscreen");
            Assert.Contains("button ShareTo_ShowQRCode(Clone)/Root/_save", app.Screen(0));
            Assert.DoesNotContain(app.Screen(1), l => l.StartsWith("button ShareTo_ShowQRCode(Clone)/"));
            Assert.Contains("button scene(Clone)/FunctionGroup/Root/Tween/Bar/Save", app.Screen(1));
        }
    }
}
