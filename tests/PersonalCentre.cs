using Xunit;

namespace Tests
{
    /// <summary>The personal centre (job 21): the account's end date, store and grade on the phone and the iPad.</summary>
    public class PersonalCentre
    {
        [Fact]
        public void PersonalCentreShowsTheAccountEndDate()
        {
            App app = App.Run(SignInScripts.SignIn + "tap My(Clone)/Members/Info/Personal\nwait 2\nscreen");
            Assert.Equal("demo", ScreenLabels.Label(app, "My_Personal(Clone)/_name"));
            Assert.Equal("到期日：  2031-01-01", ScreenLabels.Label(app, "My_Personal(Clone)/_time"));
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
