using Xunit;

namespace Tests
{
    /// <summary>Sharing (job 12): a product shared to WeChat, and the room editor's save panel closed by its cancel.</summary>
    public class Sharing
    {
        [Fact]
        public void Job12_AProductIsSharedToWeChat()
        {
            App app = App.Run(SignInScripts.SignInWithShorterWaits + "tap ViewExchange(Clone)/Product\nwait 1\ntap ProductView(Clone)/Products/List/Item\nwait 1.5\n"
                + "tap ProductDetails(Clone)/_share\nwait 0.5\ntap ProductDetails(Clone)/SharePanel/_wechat\nwait 1.5\nscreen");
            Assert.Contains("label Prompt(Clone)/_content: 分享成功", app.Screen());
        }

        [Fact]
        public void Job12_CancelClosesTheEditorsSavePanelAndBringsBackItsTools()
        {
            App app = App.Run(SignInScripts.SignIn + "tap ViewExchange(Clone)/Design\nwait 1.5\ntap Design(Clone)/Scenes/List/Item\nwait 2\n" +
                "tap scene(Clone)/_toEditor\nwait 1.5\ntap scene(Clone)/_switch\nwait 1\ntap scene(Clone)/FunctionGroup/Root/Tween/Bar/Save\nwait 1\ntap TitleInputContentBtns(Clone)/Yes\nwait 3\nscreen\n" +
                "tap ShareTo_ShowQRCode(Clone)/Root/_cancel\nwait 1.5\nscreen");
            Assert.Contains("button ShareTo_ShowQRCode(Clone)/Root/_save", app.Screen(0));
            Assert.DoesNotContain(app.Screen(1), l => l.StartsWith("button ShareTo_ShowQRCode(Clone)/"));
            Assert.Contains("button scene(Clone)/FunctionGroup/Root/Tween/Bar/Save", app.Screen(1));
        }
    }
}
