using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The rules, branches and error paths that jobs 1 to 14 rest on.</summary>
    public class RuleTests1
    {
        const string Guide = "wait 1.5\ntap GuidePanel/Root/Page3/Finish\nwait 0.5\n";
        const string LoginScreen = Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Login\nwait 0.5\n";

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
        public void AResponseFileOnTheDeviceIsServedInsteadOfAskingTheServer()
        {
            // ModelInfo._Request reads Official/Data/<response type>.json when present, whatever its errcode.
            string dir = Path.Combine(Path.GetTempPath(), "tileapp-tests", "cache-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Official/Data"));
            File.WriteAllText(Path.Combine(dir, "Official/Data/GoodsCategoryResponseModel.json"),
                "{\"list\":[{\"id\":\"9\",\"name\":\"缓存分类\",\"parent_id\":\"0\",\"sort\":\"1\"}],\"errcode\":40001,\"errmsg\":\"x\",\"isWriteToCache\":true}");
            App app = App.Run(Guide + "tap ProductView(Clone)/Filtrate\nwait 1\nscreen", dataDir: dir);
            var names = app.Screen().Where(l => l.StartsWith("label ProductView(Clone)/Filter/Root/Panel/Categories/")).ToList();
            Assert.Equal(new[] { "全部", "缓存分类" }, names.Select(l => l.Substring(l.IndexOf(": ") + 2)));
        }

        [Fact]
        public void RegisteringRefusesAUsedPhoneABadNameAndATakenName()
        {
            const string info = "My_RegisterPerfectInfo(Clone)/";
            App app = App.Run(Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Register\nwait 0.5\n"
                + "type GetVerificationCode(Clone)/Phone 13800000000\ntap GetVerificationCode(Clone)/GetCode\nwait 1\nscreen\n"
                + "type GetVerificationCode(Clone)/Phone 13900000302\ntap GetVerificationCode(Clone)/GetCode\nwait 1.5\n"
                + "type ConfirmVerificationCode(Clone)/Code/Input 123456\ntap ConfirmVerificationCode(Clone)/Affirm\nwait 1.5\n"
                + "type " + info + "User 1abc\ntype " + info + "Password abc12345\ntap " + info + "Affirm\nwait 0.3\nscreen\ntap TitleBtn(Clone)/Yes\nwait 0.3\n"
                + "type " + info + "User demo\ntap " + info + "Affirm\nwait 1\nscreen");
            Assert.Contains("label Prompt(Clone)/_content: 该手机号码已注册", app.Screen(0));
            Assert.Contains("label TitleBtn(Clone)/_title: 用户名必须是字母或字母与数字的组合,且第一位不能是数字", app.Screen(1));
            Assert.Contains("label Prompt(Clone)/_content: 该账号名已被使用", app.Screen(2));
            Assert.DoesNotContain(JobTests1.Rows("accounts"), r => r["phone_number"] == "13900000302");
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
            Assert.Equal("e10adc3949ba59abbe56e057f20f883e", JobTests1.Rows("accounts").Single(r => r["username"] == "demo01")["password"]);
        }
    }
}
