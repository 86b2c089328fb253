using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Help, FAQ, found and about (job 22) on the phone and the iPad, with the iPad's product search and details.</summary>
    public class HelpAndFound
    {
        [Fact]
        public void HelpListsByCategoryFoundListsTheNewsAboutShowsTheVersion()
        {
            App app = App.Run(SignInScripts.SignIn + "tap My(Clone)/_help\nwait 2\nscreen\ntap help(Clone)/Categories/Category(Clone)#2\nwait 2\nscreen\n" +
                "tap help(Clone)/_back\nwait 1\ntap My(Clone)/_found\nwait 2\nscreen\ntap Found(Clone)/_back\nwait 1\ntap My(Clone)/_abount\nwait 1\nscreen");
            Assert.Equal("如何铺砖", app.Screen(0).Single(l => l.StartsWith("label help(Clone)/Helps/List/Item/_name: ")).Split(": ")[1]);
            // The common questions (category 6) show as FAQ rows in place of the list.
            Assert.Contains("label help(Clone)/Helps/Faqs/Faq(Clone)/_text: 如何添加客户", app.Screen(1));
            Assert.DoesNotContain(app.Screen(1), l => l.StartsWith("label help(Clone)/Helps/List/"));
            Assert.Contains("label Found(Clone)/News/List/Item/_name: 本季新品仿古砖", app.Screen(2));
            Assert.Equal("v1.0.0", ScreenLabels.Label(app, "About(Clone)/_version"));
        }

        [Fact]
        public void HelpShowsTheFaqAloneSearchFindsByTheTypedTextAndDetailsListTheEffectImages()
        {
            App app = App.Run("wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
                + "tap My(Clone)/_help\nwait 2\ntap HelpView(Clone)/Categories/Category(Clone)#2\nwait 2\nscreen\n"
                + "tap My(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/Product\nwait 2\ntap ProductView(Clone)/_search\nwait 1\n"
                + "enter SearchPanel(Clone)/Search 仿古\nwait 2\nscreen\ntap ProductView(Clone)/Products/List/Item\nwait 2\nscreen", ipad: true);
            // The FAQ category (id 6) shows its questions in place of the help rows.
            Assert.Contains("label HelpView(Clone)/FaqScroll/Faqs/Faq(Clone)/_name: 如何添加客户", app.Screen(0));
            Assert.DoesNotContain(app.Screen(0), l => l.StartsWith("label HelpView(Clone)/Helps/"));
            Assert.Equal(new[] { "米黄仿古砖", "灰色仿古砖" }, app.Screen(1).Where(l => l.StartsWith("label ProductView(Clone)/Products/List/"))
                .Select(l => l.Split(": ")[1]));
            // The first result has one effect image on the server: one slot shows it, the others stay hidden.
            Assert.Contains("label ProdDetailsView(Clone)/_name: 米黄仿古砖", app.Screen());
            Assert.Single(app.Screen(), l => l.StartsWith("button ProdDetailsView(Clone)/Effect"));
        }
    }
}
