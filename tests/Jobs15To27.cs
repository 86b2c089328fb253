using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 15 to 27 of JOBS.md, each run as a user runs it.</summary>
    public class Jobs15To27
    {
        // The phone start past the guide, signed in as the store owner on the My screen.
        const string SignIn = "wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\ntap ViewExchange(Clone)/My\nwait 1\n" +
            "tap My(Clone)/Tourists/Logo/Login\nwait 1\ntype My_Login(Clone)/Account demo\ntype My_Login(Clone)/Password 123456\n" +
            "tap My_Login(Clone)/Login\nwait 3\n";

        /// <summary>The rows the server keeps in one of its JSON files.</summary>
        static JsonElement[] Rows(string table) { return JsonDocument.Parse(File.ReadAllText(Path.Combine(Server.Data, table + ".json"))).RootElement.EnumerateArray().ToArray(); }
        static string S(JsonElement row, string key) { return row.TryGetProperty(key, out JsonElement v) ? v.ToString() : null; }

        static string Label(App app, string path) { return app.Screen().First(l => l.StartsWith("label " + path + ": ")).Substring(path.Length + 8); }

        [Fact]
        public void OrderCarAddsProductsAndRemovesTheSelected()
        {
            App app = App.Run(SignIn + "tap ViewExchange(Clone)/Product\nwait 2\n" +
                "tap ProductView(Clone)/Products/List/Item/_tag\ntap ProductView(Clone)/Products/List/Item#2/_tag\nwait 1\n" +
                "tap ViewExchange(Clone)/My\nwait 1\ntap My(Clone)/Members/Function/OrderCar\nwait 2\n" +
                "tap OrderCar(Clone)/Products/List/Item#2/_icon\ntap OrderCar(Clone)/_clear\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 1\nscreen");
            Assert.Equal(new[] { "灰色仿古砖" }, app.Screen().Where(l => l.Contains("/List/Item") && l.Contains("/_name: ")).Select(l => l.Split(": ")[1]));
            Assert.Equal("0", Label(app, "OrderCar(Clone)/_selected"));
        }

        [Fact]
        public void CustomersAreAddedEditedAndDeletedOnTheServer()
        {
            App.Run(SignIn + "tap My(Clone)/Members/Function/Guest\nwait 2\ntap Guest(Clone)/_addGuest\nwait 1\n" +
                "type GuestAdd(Clone)/Name 林一\ntype GuestAdd(Clone)/Phone 13911110001\ntap GuestAdd(Clone)/Confirm\nwait 2\ntap TitleContentBtns(Clone)/Yes\n" +
                "type GuestAdd(Clone)/Name 林二\ntype GuestAdd(Clone)/Phone 13911110002\ntap GuestAdd(Clone)/Confirm\nwait 2\ntap TitleContentBtns(Clone)/No\nwait 2\n" +
                "tap Guest(Clone)/Guests/List/Item\nwait 2\ntype GuestDetails(Clone)/_addressInput 佛山市顺德区\ntap GuestDetails(Clone)/_save\nwait 2\n" +
                "tap Guest(Clone)/Guests/List/Item#2\nwait 2\ntap GuestDetails(Clone)/_delete\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 2");
            string guests = File.ReadAllText(Path.Combine(Server.Data, "guests.json"));
            Assert.DoesNotContain("13911110001", guests);
            Assert.Equal("佛山市顺德区", Rows("guests").First(g => S(g, "mobile_phone") == "13911110002").GetProperty("address").GetString());
        }
    }
}
