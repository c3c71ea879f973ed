/*
 * Drives the app's cart from the menu and checks both the cart page, read as text lines, and the
 * cart rows the server holds. Each test signs in a new client, fills the cart through a product's
 * details with AddToCart, then opens "Carrinho". Server rows are read under a lock on the
 * fixture's Store. Toasts are read from the last line of Phone.Lines, so each toast check must
 * come right after the action that printed it.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.Pages;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// The cart (menu "Carrinho"): its lines and totals from the server, sorting, changing a
    /// line's quantity, removing a line and clearing the cart.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class CartTests
    {
        /// <summary>
        /// One app and one server serve every test in the collection, and nothing here resets them.
        /// </summary>
        private readonly AppFixture _app;

        public CartTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void TheCartShowsItsLinesAndTotalsAndItsChangesReachTheServer()
        {
            var user = _app.SignIn();
            _app.AtHome();
            // From a price check: the scanned rice, that saves R$ 0,50 a kg.
            Phone.ScannedCode = "7891234500018";
            Ui.OpenMenu("Consulta de preço");
            _app.WaitForText("Produtos similares");
            // The rice is found among the similar products by its label's exact text, then tapped
            // to open its details.
            Ui.Tap(Phone.Run(() => Ui.Views(StandIn.Screen.Page).OfType<Label>().First(label => label.Text == "Arroz Branco Tipo 1 5kg")));
            Ui.WaitForPage<SearchProductDetails>();
            // One plus tap from the starting quantity of 1 gives the rice's "Qtd: 2" checked
            // below. AddToCart ends on Promotions, where the beans' row is tapped next.
            AddToCart(plus: 1);
            // From a promotion: the beans.
            Ui.TapRow(item => (item as CatalogPrice)?.ProductName == "Feijão Carioca 1kg");
            AddToCart(plus: 0);

            Ui.OpenMenu("Carrinho");
            Ui.WaitForPage<Mobile.View.Cart>();
            // Worked totals: 2 × 24,90 = 49,80, and adding 7,99 gives 57,79. Only the rice saves,
            // 2 × 0,50 = 1,00.
            Assert.Equal(new[] { "Arroz Branco Tipo 1 5kg", "Unitário R$ 24,90 - Qtd: 2", "49,80", "Feijão Carioca 1kg", "Unitário R$ 7,99 - Qtd: 1", "7,99", "Valor total:", "R$ 57,79", "Você economizou:", "R$ 1,00" }, Screen());

            // Sorting: by price up, then down; by name.
            Ui.Tap("Ordenar por preço");
            Assert.Equal("Feijão Carioca 1kg", Screen()[0]);
            Ui.Tap("Ordenar por preço");
            Assert.Equal("Arroz Branco Tipo 1 5kg", Screen()[0]);
            // A third price tap comes before the name sort, so the rice on top afterwards is owed
            // to the name sort and not to the order the second tap left.
            Ui.Tap("Ordenar por preço");
            Ui.Tap("Ordenar por nome");
            Assert.Equal("Arroz Branco Tipo 1 5kg", Screen()[0]);

            // Back closes a line's popup.
            Ui.TapRow(item => (item as CartProduct)?.Product == "Arroz Branco Tipo 1 5kg");
            Ui.Back();
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));

            // Three rice (from 2, not below 1 on the way), and the beans removed.
            Ui.TapRow(item => (item as CartProduct)?.Product == "Arroz Branco Tipo 1 5kg");
            Ui.TapImage("fewer_icon.png");
            Ui.TapImage("fewer_icon.png");
            // Two fewer taps from 2 would reach 0, yet the quantity reads 1. The four lines after
            // the popup's header are its title, its two buttons with brackets trimmed, and the
            // quantity.
            Assert.Equal(new[] { "Arroz Branco Tipo 1 5kg", "Remover Item", "Alterar quantidade", "1" }, _app.ScreenText().SkipWhile(l => l != "== popup EditCartProductPopup").Skip(1).Take(4).Select(l => l.Trim('[', ']')));
            Ui.TapImage("plus_icon.png");
            Ui.TapImage("plus_icon.png");
            // Two plus taps from 1 make 3, the amount the server row must hold.
            Ui.Tap("Confirmar");
            Ui.TapRow(item => (item as CartProduct)?.Product == "Feijão Carioca 1kg");
            Ui.Tap("Remover Item");
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            // Worked totals now: 3 × 24,90 = 74,70, and 3 × 0,50 = 1,50 saved.
            Assert.Equal(new[] { "Arroz Branco Tipo 1 5kg", "Unitário R$ 24,90 - Qtd: 3", "74,70", "Valor total:", "R$ 74,70", "Você economizou:", "R$ 1,50" }, Screen());
            Assert.Equal("toast (Success): ScannPrice - Feijão Carioca 1kg removido do carrinho.", LastLine());
            var line = Assert.Single(Lines(user));
            Assert.Equal((101, 3, 24.90m), (line.IDProduct, line.Amount, line.ValueUnitary.Value));
        }

        [Fact]
        public void ClearingTheCartEmptiesItOnTheServerAndAnEmptyCartOnlySaysSo()
        {
            var user = _app.SignIn();
            _app.AtHome();
            Ui.TapRow(item => (item as CatalogPrice)?.ProductName == "Feijão Carioca 1kg");
            AddToCart(plus: 0);

            // A sort tapped as the cart opens, before its lines have come: nothing to sort yet.
            Phone.Run(() =>
            {
                // Selecting the menu item and activating the sort in one Phone.Run fires the sort
                // right after the selection, before the cart's lines can load.
                var menu = StandIn.Screen.Pages.OfType<MenuPage>().Single().Menu;
                menu.SelectedItem = menu.ItemsSource.Cast<Mobile.Pages.MenuItem>().Single(item => item.Title == "Carrinho");
                ((IMenuItemController)StandIn.Screen.Page.ToolbarItems.Single(t => t.Text == "Ordenar por preço")).Activate();
            });
            Ui.WaitForPage<Mobile.View.Cart>();
            Assert.Empty(Phone.Crashes);

            Ui.Tap("Limpar carrinho");
            Assert.Empty(Lines(user));
            Assert.Equal("toast (Success): ScannPrice - Carrinho esvaziado.", LastLine());
            Assert.Equal(new[] { "Valor total:", "R$ 0,00", "Você economizou:", "R$ 0,00" }, Screen());

            // On an empty cart, each toolbar action prints only the empty-cart toast and leaves
            // the totals at zero.
            foreach (var button in new[] { "Ordenar por preço", "Ordenar por nome", "Limpar carrinho" })
            {
                Ui.Tap(button);
                Assert.EndsWith(" - Seu carrinho está vazio.", LastLine());
            }
            Assert.Equal(new[] { "Valor total:", "R$ 0,00", "Você economizou:", "R$ 0,00" }, Screen());
        }

        /// <summary>On a product's details: the cart icon, "+" so many times, confirm.</summary>
        private static void AddToCart(int plus)
        {
            Ui.TapImage("shopping_cart_icon.png");
            for (var i = 0; i < plus; i++)
            {
                Ui.TapImage("plus_icon.png");
            }
            Ui.Tap("Confirmar");
            Ui.WaitForPage<Promotions>();
        }

        /// <summary>The cart's screen below its toolbar.</summary>
        private List<string> Screen() => _app.ScreenText().Where(line => !line.StartsWith("==") && !line.StartsWith("[")).ToList();

        /// <summary>
        /// Server cart rows are matched by IDCart against the client's id, under the same lock on
        /// Store that the fixture takes.
        /// </summary>
        private List<CartProduct> Lines(Jalrovo.ScannPriceXamarin.Model.User user)
        {
            lock (_app.Store)
            {
                return _app.Store.Carts.Where(c => c.IDCart == user.IDClient).ToList();
            }
        }

        private static string LastLine()
        {
            lock (Phone.Lines)
            {
                return Phone.Lines.Last();
            }
        }
    }
}
