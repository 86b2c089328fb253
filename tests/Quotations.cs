using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Quotations (job 14): the ordered products priced, and a quotation bound to a customer of the account.</summary>
    public class Quotations
    {
        [Fact]
        public void Job14_AQuotationPricesTheOrderedProducts()
        {
            const string row = "QuotationView(Clone)/Scroll/_parent/_prefab(Clone)/";
            App app = App.Run(SignInScripts.SignInWithShorterWaits + "tap ViewExchange(Clone)/Product\nwait 1\ntap ProductView(Clone)/Products/List/Item\nwait 1.5\n"
                + "tap ProductDetails(Clone)/AddOrderCar\nwait 0.5\ntap ProductDetails(Clone)/_back\nwait 0.5\n"
                + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Members/Function/OrderCar\nwait 1.5\ntap OrderCar(Clone)/_order\nwait 2\n"
                + "type " + row + "_editor/_numInput 10\nwait 0.5\ntap " + row + "_editor/_plus\nwait 0.5\nscreen");
            Assert.Contains("label " + row + "_name: 600x600-米黄仿古砖", app.Screen());
            Assert.Contains("label " + row + "_total: ¥638.00", app.Screen());
            Assert.Contains("label QuotationView(Clone)/_mAllMoney: ¥638.00 元", app.Screen());
        }

        [Fact]
        public void AStoreQuotationIsBoundToTheCustomerChosenFromTheAccountsCustomers()
        {
            const string row = "QuotationGuest(Clone)/Guests/Grid/Guest(Clone)";
            App app = App.Run(SignInScripts.SignIn + "tap My(Clone)/Members/Function/Guest\nwait 2\ntap Guest(Clone)/_addGuest\nwait 1\n"
                + "type GuestAdd(Clone)/Name 林报价\ntype GuestAdd(Clone)/Phone 13911117001\ntap GuestAdd(Clone)/Confirm\nwait 2\ntap TitleContentBtns(Clone)/No\nwait 2\n"
                + "tap Guest(Clone)/_back\nwait 1\ntap ViewExchange(Clone)/Product\nwait 1\ntap ProductView(Clone)/Products/List/Item\nwait 1.5\n"
                + "tap ProductDetails(Clone)/AddOrderCar\nwait 0.5\ntap ProductDetails(Clone)/_back\nwait 0.5\ntap ViewExchange(Clone)/My\nwait 0.5\n"
                + "tap My(Clone)/Members/Function/OrderCar\nwait 1.5\ntap OrderCar(Clone)/_order\nwait 2\ntap QuotationView(Clone)/Share\nwait 2\nscreen\n"
                + "tap " + row + "\nwait 1\ntap TitleBtns(Clone)/Yes\nwait 2\nscreen");
            // The newest customer first, the seeded ones last (customers that other jobs added stand between).
            string[] names = app.Screen(0).Where(l => l.StartsWith("label " + row) && l.Contains("/_name: ")).Select(l => l.Split(": ")[1]).ToArray();
            Assert.Equal("林报价", names[0]);
            Assert.Equal(new[] { "陈女士", "王先生" }, names[^2..]);
            Assert.Contains("view QuotationView(Clone)", app.Screen());
            Assert.DoesNotContain("view QuotationGuest(Clone)", app.Screen());
            string guest = ServerTables.RowsAsText("guests").Single(g => g["mobile_phone"] == "13911117001")["id"];
            Assert.Contains(ServerTables.RowsAsText("quotations"), q => q["guest_id"] == guest);
        }
    }
}
