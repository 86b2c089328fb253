using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Screens of jobs 10, 19 and 21 that open by taps once their scripts sit in their prefabs.</summary>
    public class TapsMisc
    {
        [Fact]
        public void Job10_MyDesignsFilterBySpaceFromTheServersRoomTypes()
        {
            App app = App.Run(Jobs15To27.SignIn + "tap ViewExchange(Clone)/MyDesign\nwait 2\ntap MyDesign(Clone)/Menu/Space\nwait 2\n" +
                "tap MyDesign(Clone)/Menu/Items/Item(Clone)\nwait 1\nscreen");
            Assert.Equal(new[] { "客厅", "厨房", "卫生间" }, app.Screen().Where(l => l.StartsWith("label MyDesign(Clone)/Menu/Items/")).Select(l => l.Split(": ")[1]));
            Assert.Contains("label MyDesign(Clone)/Menu/Space: 厨房", app.Screen());
        }

        [Fact]
        public void Job19_RenewalCountsWithItsStepperAndOrdersThatMany()
        {
            const string num = "My_BuyRenew(Clone)/Num/";
            App app = App.Run(Jobs15To27.SignIn + "screen\ntap My(Clone)/Members/Function/Buy\nwait 1\ntap My_BuyService(Clone)/Renew\nwait 2\n" +
                "tap " + num + "Add\ntap " + num + "Add\ntap " + num + "Add\ntap " + num + "Reduce\ntap My_BuyRenew(Clone)/Alipay\ntap My_BuyRenew(Clone)/_pay\nwait 3\nscreen");
            // The My header (AccountInfo) shows the end date that a renewal extends.
            Assert.Contains("label My(Clone)/Members/Info/Time: 到期日：2031-01-01", app.Screen(0));
            Assert.Contains("label My_BuyRenew(Clone)/All: ￥1500", app.Screen());
            Assert.Contains(JobTests1.Rows("orders"), o => o["_store"] == "1" && o["service_type"] == "buy_maintain" && o["product_number"] == "3"
                && o["total_price"] == "1500" && o["pay_code"] == "alipay" && o["state"] == "1");
        }

        [Fact]
        public void Job21_IpadPersonalCentreShowsTheStoreItsGradeAndEndDate()
        {
            App app = App.Run("wait 3\ntap DesignView(Clone)/_openMenu\nwait 1\ntap MainMenuPanel(Clone)/Root/My\nwait 1\ntap My(Clone)/LoginRegister/Login\nwait 1\n" +
                "type LoginView(Clone)/Account demo\ntype LoginView(Clone)/Password 123456\ntap LoginView(Clone)/Login\nwait 4\ntap My(Clone)/Quit\nwait 3\nscreen", ipad: true);
            Assert.Contains("label PersonalCenterView(Clone)/AccountInfo/_name: 示例瓷砖店", app.Screen());
            Assert.Contains("label PersonalCenterView(Clone)/AccountInfo/Type: 白银会员", app.Screen());
            Assert.Contains("label PersonalCenterView(Clone)/AccountInfo/_time: 到期日：2031-01-01", app.Screen());
        }
    }
}
