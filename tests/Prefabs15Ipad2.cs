using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Issue 15 on the iPad: help, product search and product details, once their prefabs hold what their scripts read.</summary>
    public class Prefabs15Ipad2
    {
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
