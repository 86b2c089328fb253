using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Signing in and out, registering an account and changing or resetting the password (jobs 2 to 4), on the phone and the iPad, with the rules and refusals they rest on.</summary>
    public class SignInRegisterAndPassword
    {
        const string LoginScreen = SignInScripts.Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Login\nwait 0.5\n";

        [Fact]
        public void Job02_SignInRemembersTheAccountAndSignOutEndsTheToken()
        {
            App app = App.Run(SignInScripts.SignInWithShorterWaits + "screen");
            Assert.Contains("label My(Clone)/_name: 示例瓷砖店", app.Screen());
            Assert.Contains(ServerTables.RowsAsText("tokens"), r => r["user_id"] == "1");
            // Started again, the device signs in by itself; then the user signs out.
            app = App.Run("wait 2\ntap ViewExchange(Clone)/My\nwait 2\nscreen\ntap My(Clone)/Members/Info/Personal\nwait 1\ntap My_Personal(Clone)/Quit\nwait 1.5\nscreen", dataDir: app.DataDir);
            Assert.Contains("label My(Clone)/_name: 示例瓷砖店", app.Screen(0));
            Assert.Contains("button My(Clone)/Tourists/Logo/Login", app.Screen(1));
            Assert.DoesNotContain(ServerTables.RowsAsText("tokens"), r => r["user_id"] == "1");
        }

        [Fact]
        public void SignInIsRefusedWithoutAnAccountOrWithAWrongPassword()
        {
            App app = App.Run(LoginScreen + "tap My_Login(Clone)/Login\nwait 0.3\nscreen\n"
                + "type My_Login(Clone)/Account demo\ntype My_Login(Clone)/Password 111111\ntap My_Login(Clone)/Login\nwait 1.5\nscreen");
            Assert.Contains("label Prompt(Clone)/_content: 请输入您的账号名或注册的手机号码", app.Screen(0));
            Assert.Contains("label TitleBtn(Clone)/_title: 账号或密码不正确", app.Screen(1));
            Assert.Contains("view My_Login(Clone)", app.Screen(1));
            Assert.False(File.Exists(Path.Combine(app.DataDir, "Official/Data/TokenResponseModel.json")));
        }

        [Fact]
        public void ASignInOnAnotherDeviceSignsThisOneOut()
        {
            string signIn = LoginScreen + "type My_Login(Clone)/Account demo\ntype My_Login(Clone)/Password 123456\ntap My_Login(Clone)/Login\nwait 2.5\n";
            App first = App.Run(signIn);
            App.Run(signIn);
            // The first device starts again: its device series no longer matches the account's.
            App app = App.Run("wait 2\ntap ViewExchange(Clone)/My\nwait 2\nscreen", dataDir: first.DataDir);
            Assert.Contains("button My(Clone)/Tourists/Logo/Login", app.Screen());
            Assert.DoesNotContain("label My(Clone)/_name: 示例瓷砖店", app.Screen());
        }

        [Fact]
        public void Job03_RegisterMakesTheAccountOnTheServer()
        {
            App app = App.Run(SignInScripts.Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Register\nwait 0.5\n"
                + "type GetVerificationCode(Clone)/Phone 13900000301\ntap GetVerificationCode(Clone)/GetCode\nwait 1.5\n"
                + "type ConfirmVerificationCode(Clone)/Code/Input 123456\ntap ConfirmVerificationCode(Clone)/Affirm\nwait 1.5\n"
                + "type My_RegisterPerfectInfo(Clone)/User tester301\ntype My_RegisterPerfectInfo(Clone)/Password abc12345\n"
                + "tap My_RegisterPerfectInfo(Clone)/Affirm\nwait 2\nscreen");
            Assert.Contains("view My_Login(Clone)", app.Screen());
            // The app sends the password's MD5 and the verified phone number.
            var a = ServerTables.RowsAsText("accounts").Single(r => r["username"] == "tester301");
            Assert.Equal("d6b0ab7f1c8ab8f514db9a6d85de160a", a["password"]);
            Assert.Equal("13900000301", a["phone_number"]);
        }

        [Fact]
        public void RegisteringRefusesAUsedPhoneABadNameAndATakenName()
        {
            const string info = "My_RegisterPerfectInfo(Clone)/";
            App app = App.Run(SignInScripts.Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Register\nwait 0.5\n"
                + "type GetVerificationCode(Clone)/Phone 13800000000\ntap GetVerificationCode(Clone)/GetCode\nwait 1\nscreen\n"
                + "type GetVerificationCode(Clone)/Phone 13900000302\ntap GetVerificationCode(Clone)/GetCode\nwait 1.5\n"
                + "type ConfirmVerificationCode(Clone)/Code/Input 123456\ntap ConfirmVerificationCode(Clone)/Affirm\nwait 1.5\n"
                + "type " + info + "User 1abc\ntype " + info + "Password abc12345\ntap " + info + "Affirm\nwait 0.3\nscreen\ntap TitleBtn(Clone)/Yes\nwait 0.3\n"
                + "type " + info + "User demo\ntap " + info + "Affirm\nwait 1\nscreen");
            Assert.Contains("label Prompt(Clone)/_content: 该手机号码已注册", app.Screen(0));
            Assert.Contains("label TitleBtn(Clone)/_title: 用户名必须是字母或字母与数字的组合,且第一位不能是数字", app.Screen(1));
            Assert.Contains("label Prompt(Clone)/_content: 该账号名已被使用", app.Screen(2));
            Assert.DoesNotContain(ServerTables.RowsAsText("accounts"), r => r["phone_number"] == "13900000302");
        }

        // The iPad's register panel requests the code, so the right code is taken at once; the finish then makes the account.
        [Fact]
        public void TheIpadRegisterPanelRequestsTheCodeAndTheFinishClosesItsLoading()
        {
            App app = App.Run("wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
                + "tap My(Clone)/LoginRegister/Register\nwait 1\ntype RegisteredPanel(Clone)/Phone 13916160011\ntap RegisteredPanel(Clone)/GetCode\nwait 2\n"
                + "type InputVerificationCodePanel(Clone)/Code/Input 123456\ntap InputVerificationCodePanel(Clone)/Confirm\nwait 2\nscreen\n"
                + "type FinishRegisteredPanel(Clone)/Name ipad16\ntype FinishRegisteredPanel(Clone)/Password 123456\ntap FinishRegisteredPanel(Clone)/Finish\nwait 2\nscreen", ipad: true);
            Assert.Contains("view FinishRegisteredPanel(Clone)", app.Screen(0));
            // The account is made and the loading that the finish shows closes over the My view.
            Assert.Contains(ServerTables.RowsAsText("accounts"), a => a["username"] == "ipad16");
            Assert.DoesNotContain(app.Screen(), l => l.StartsWith("view Loading"));
        }

        static string ResetPassword(string phone, string password)
        {
            return SignInScripts.Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Login\nwait 0.5\ntap My_Login(Clone)/Forgot\nwait 0.5\n"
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
                Assert.Equal("d6b0ab7f1c8ab8f514db9a6d85de160a", ServerTables.RowsAsText("accounts").Single(r => r["username"] == "demo01")["password"]);
            }
            finally { App.Run(ResetPassword("13800000001", "123456")); }
            Assert.Equal("e10adc3949ba59abbe56e057f20f883e", ServerTables.RowsAsText("accounts").Single(r => r["username"] == "demo01")["password"]);
        }

        [Fact]
        public void ANewPasswordMustBeGivenTwiceAlike()
        {
            const string cp = "ChangePassword(Clone)/";
            App app = App.Run(LoginScreen + "tap My_Login(Clone)/Forgot\nwait 0.5\n"
                + "type GetVerificationCode(Clone)/Phone 13800000001\ntap GetVerificationCode(Clone)/GetCode\nwait 1.5\n"
                + "type ConfirmVerificationCode(Clone)/Code/Input 123456\ntap ConfirmVerificationCode(Clone)/Affirm\nwait 1.5\n"
                + "tap " + cp + "Confirm\nwait 0.3\nscreen\n"
                + "type " + cp + "Password abc12345\ntype " + cp + "PasswordAgain abc12346\ntap " + cp + "Confirm\nwait 1\nscreen");
            Assert.Contains("label Prompt(Clone)/_content: 请输入新密码", app.Screen(0));
            Assert.Contains("label Prompt(Clone)/_content: 您输入的两次密码不一致，请重新输入", app.Screen(1));
            Assert.Contains("input " + cp + "PasswordAgain: ", app.Screen(1));
            Assert.Equal("e10adc3949ba59abbe56e057f20f883e", ServerTables.RowsAsText("accounts").Single(r => r["username"] == "demo01")["password"]);
        }
    }
}
