/*
 * Drives the shopping-list screens and checks each outcome both on the screen, as text lines or
 * toasts, and on the server, through the app's own ListShoppingApi or under a lock on the
 * fixture's Store. Lists, items and sharing are mostly set up through that API, so each test
 * reaches its screen in a few taps. Some tests briefly change the server's data to make a call
 * fail: they remove a seeded product, move a list's owner or add a null invitation. They put it
 * back in a finally block or right after, because every test in the collection shares the one
 * server. Printed and Toasts slice the screen log from the line count taken before an action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;
using Xunit;
using ListPage = Jalrovo.ScannPriceXamarin.Mobile.View.ListShopping;
using ShoppingList = Jalrovo.ScannPriceXamarin.Model.ListShopping;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// Shopping lists: the client's lists, one list's items, adding products by sector, sharing.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ListsTests
    {
        private readonly AppFixture _app;
        /// <summary>
        /// Used both to set up server state and to read it back without going through the screens.
        /// </summary>
        private readonly ListShoppingApi _api = new ListShoppingApi();

        public ListsTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void AListIsCreatedAndGetsAProductFromASector()
        {
            var user = _app.SignIn();
            OpenLists();
            Ui.Tap("Meu ID");
            // The dialog must show the client's id, the number others type to share a list with
            // this client.
            Assert.Contains(user.IDClient.ToString(), _app.ScreenText());
            Ui.Tap("Ok");

            Ui.Tap("Nova lista");
            Ui.Type("txbListName", "Feira do sábado");
            Ui.Tap("Confirmar");
            Open("Feira do sábado");
            Ui.Tap("Adicionar produtos");
            Ui.WaitForPage<ListShoppingGroup>();
            // No store's QR code stored yet: the statistics go without one.
            var qrcode = Phone.Run(() => Mobile.App.Current.Properties["Qrcode"]);
            // With the QR code removed, the statistics sent for the sector carry "NoQRCode", as
            // checked below. The finally block puts the saved value back so later tests keep the
            // store.
            Phone.Run(() => Mobile.App.Current.Properties.Remove("Qrcode"));
            // Marks the log so that only error toasts printed from here on are counted below.
            var from = AppFixture.LineCount;
            Ui.TapRow(s => ((ListSector)s).Sector == "Mercearia");
            var sector = Ui.WaitForPage<ListShoppingItensByGroup>();
            _app.WaitForText("Feijão");
            Ui.TapRow(p => ((ProductList)p).Description == "Feijão");
            // One plus tap from 1 gives Feijão the amount 2 checked at the end.
            Ui.TapImage("plus_icon.png");
            Ui.Tap("Confirmar");

            // A product the server no longer has is not added, nor marked as added.
            JToken arroz;
            lock (_app.Store)
            {
                arroz = _app.Store.Seed["ProductLists"].First(p => (string)p["Description"] == "Arroz");
                // Taking Arroz out of the server's seed makes adding it fail. Exactly one error
                // toast follows, and only Feijão's row shows the selected image.
                arroz.Remove();
            }
            try
            {
                Ui.TapRow(p => ((ProductList)p).Description == "Arroz");
                Ui.Tap("Confirmar");
            }
            finally
            {
                lock (_app.Store)
                {
                    ((JArray)_app.Store.Seed["ProductLists"]).AddFirst(arroz);
                }
                Phone.Run(() => Mobile.App.Current.Properties["Qrcode"] = qrcode);
            }
            Assert.Equal(new[] { "toast (Error): :( - Ocorreu um erro. Tente novamente mais tarde." }, AppFixture.LinesSince(from).Where(line => line.StartsWith("toast (Error)")));
            Assert.Single(Phone.Run(() => Ui.Views(sector).OfType<Image>().Where(i => (i.Source as FileImageSource)?.File == "list_shopping_page_item_selected.png").ToList()));
            lock (_app.Store)
            {
                Assert.Contains(_app.Store.Statistics, s => s.Kind == "productlists" && s.QrCode == "NoQRCode" && ((StatListShopping)s.Data).IDUser == user.IDClient);
            }
            Ui.Back();

            // The search key with nothing typed yet.
            Ui.SearchKey(Phone.Run(() => Screen.Page.FindByName<SearchBar>("searchBarListShopping")));
            Assert.Empty(Phone.Crashes);
            Ui.Back();

            Ui.WaitForPage<ListPage>();
            // The list page shows the sector's name followed by its product and that product's
            // amount.
            Assert.Equal(new[] { "Mercearia", "Feijão", "2" }, _app.ScreenText().SkipWhile(line => line != "Mercearia").Take(3));
            var list = ListsOf(user.IDClient).Single();
            var item = Items(user.IDClient, list).Single();
            Assert.Equal(("Feira do sábado", 2, 2), (list.ListName, item.IDProductList, item.Amount));
            lock (_app.Store)
            {
                // Adding a product to a list also gives the client a points entry with this action
                // text.
                Assert.Contains(_app.Store.Points, p => p.IDCliente == user.IDClient && p.Acao == "Incluir produto na lista de compras");
            }
        }

        [Fact]
        public void ItemsAreTickedUntickedRecountedDeletedAndClearedOnTheServerAndTheOtherUsersAreTold()
        {
            var user = _app.SignIn();
            var list = NewList(user.IDClient, "Semana");
            // Both items are added through the API, so the page only shows what the server already
            // holds.
            _api.PostListShoppings(_app.Server.BaseAddress, user.IDClient, 5, 1, list.IDListShopping).Wait();
            _api.PostListShoppings(_app.Server.BaseAddress, user.IDClient, 1, 2, list.IDListShopping).Wait();
            // Sharing with a guest makes later changes also send the guest a "change"
            // notification, and those are counted at the end.
            var guest = Share(list, _app.NewClient("Convidada"));
            OpenLists();
            Open("Semana");

            // Hortifruti's tomato comes first.
            Ui.TapImage("list_shopping_page_uncheck_box.png");
            Assert.True(Item(user.IDClient, list, "Tomate").MarkBuy);
            // Ticking swaps the row's image to the checked box, so this second tap unticks the
            // same row.
            Ui.TapImage("list_shopping_page_checked_box.png");
            Assert.False(Item(user.IDClient, list, "Tomate").MarkBuy);

            // The quantity never goes below 1.
            Ui.TapRow(p => ((ListShoppingProduct)p).Product == "Tomate");
            Ui.TapImage("fewer_icon.png");
            Ui.TapImage("plus_icon.png");
            // Either way the fewer tap ends at 1, so the two plus taps give 3.
            Ui.TapImage("plus_icon.png");
            Ui.Tap("Confirmar");
            Assert.Equal(3, Item(user.IDClient, list, "Tomate").Amount);
            Assert.Equal(new[] { "Tomate", "3" }, _app.ScreenText().SkipWhile(line => line != "Tomate").Take(2));

            Ui.TapImage("list_shopping_item_delete.png");
            // The page deletes the item without waiting for it.
            _app.WaitForServer(store => store.ListItems.Count(i => i.IDListShopping == list.IDListShopping) == 1);
            Assert.Equal("Arroz", Items(user.IDClient, list).Single().Product);
            Assert.DoesNotContain("Tomate", _app.ScreenText());

            // The list is told cleared once its items are gone from the screen.
            int? left = null;
            // The handler runs as the toast is printed and records how many items the page still
            // holds at that moment. If the toast never comes, left stays null and the check for 0
            // fails.
            Action<string> cleared = line =>
            {
                if (line.EndsWith("Lista de compras limpa."))
                {
                    left = ((ListPage)Screen.Page).VM.ListShoppingProductGrouped.Sum(group => group.Count());
                }
            };
            Phone.Printed += cleared;
            try
            {
                Assert.Equal(new[] { "Lista de compras limpa." }, Toasts(() => Ui.Tap("Limpar")));
            }
            finally
            {
                Phone.Printed -= cleared;
            }
            Assert.Equal(0, left);
            Assert.Empty(Items(user.IDClient, list));
            Assert.DoesNotContain("Arroz", _app.ScreenText());
            // One for each change, and Limpar's own (the deletion's is not waited for).
            Func<ScannPriceServer.Store, int> changes = store => store.Notifications.Count(n => n.Kind == "change" && n.IDClient == guest.IDClient && n.IDListShopping == list.IDListShopping);
            // Waiting for at least six and then checking for exactly six also catches a seventh
            // notification already stored.
            _app.WaitForServer(store => changes(store) >= 6);
            lock (_app.Store)
            {
                Assert.Equal(6, changes(_app.Store));
            }
        }

        [Fact]
        public void DeselectingAllAndZeroingAmountsChangeOnlyTheOpenList()
        {
            var user = _app.SignIn();
            var list = NewList(user.IDClient, "Hoje");
            var other = NewList(user.IDClient, "Amanhã");
            foreach (var each in new[] { list, other })
            {
                _api.PostListShoppings(_app.Server.BaseAddress, user.IDClient, 1, 2, each.IDListShopping).Wait();
                // Both lists start with the same item ticked, at amount 2. The other list's
                // unchanged tick and amount then show that the toolbar actions touch only the open
                // list.
                _api.PutListShoppingChange(_app.Server.BaseAddress, user.IDClient, 1, 2, true, each.IDListShopping).Wait();
            }
            OpenLists();
            Open("Hoje");
            Ui.Tap("Desmarcar todos");
            Ui.Tap("Zerar quantidades");
            Assert.Equal((false, 0), (Item(user.IDClient, list, "Arroz").MarkBuy, Item(user.IDClient, list, "Arroz").Amount));
            Assert.Equal(new[] { "Arroz", "0" }, _app.ScreenText().SkipWhile(line => line != "Arroz").Take(2));
            Assert.Equal((true, 2), (Item(user.IDClient, other, "Arroz").MarkBuy, Item(user.IDClient, other, "Arroz").Amount));
        }

        [Fact]
        public void TheOwnerSharesAListByTheGuestsIdButNotWithAnUnknownIdNorTwice()
        {
            var user = _app.SignIn();
            var guest = _app.NewClient("Convidado");
            var list = NewList(user.IDClient, "Churrasco");
            OpenLists();
            Open("Churrasco");

            Ui.Tap("Compartilhar");
            Ui.Type("txbUserID", guest.IDClient.ToString());
            Ui.Tap("Confirmar");
            // A successful invitation closes the share popup.
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            lock (_app.Store)
            {
                Assert.Single(_app.Store.Notifications, n => n.Kind == "invitation" && n.IDClient == guest.IDClient && n.IDListShopping == list.IDListShopping);
            }

            var toasts = Toasts(() =>
            {
                Ui.Tap("Compartilhar");
                Ui.Type("txbUserID", guest.IDClient.ToString());
                // The repeat is refused with a toast and the popup stays open, so the unknown id
                // is typed into the same popup. Cancelar then closes it.
                Ui.Tap("Confirmar");
                Ui.Type("txbUserID", "999999");
                Ui.Tap("Confirmar");
                Ui.Tap("Cancelar");
            });
            Assert.Equal(new[] { "O Convite ja foi enviado.", "O identificador de usuário não pode ser encontrado, por favor verifique novamente." }, toasts);
            lock (_app.Store)
            {
                // However often it was tried, the server holds one invitation for the list.
                Assert.Single(_app.Store.Invitations, i => i.IDListShopping == list.IDListShopping);
            }

            // A server error is no invitation sent.
            var other = _app.NewClient("Outra");
            lock (_app.Store)
            {
                // The null entry in the server's invitations makes the next invitation fail there,
                // and the app shows the generic error toast. The finally block removes the entry
                // so later tests are unaffected.
                _app.Store.Invitations.Add(null);
            }
            try
            {
                toasts = Toasts(() =>
                {
                    Ui.Tap("Compartilhar");
                    Ui.Type("txbUserID", other.IDClient.ToString());
                    Ui.Tap("Confirmar");
                    Ui.Tap("Cancelar");
                });
            }
            finally
            {
                lock (_app.Store)
                {
                    _app.Store.Invitations.Remove(null);
                }
            }
            Assert.Equal(new[] { "Ocorreu um erro. Tente novamente mais tarde." }, toasts);
        }

        [Fact]
        public void TheOwnerDeletesASharedListAndAGuestLeavesOneBackToTheLists()
        {
            var owner = _app.SignIn();
            var list = NewList(owner.IDClient, "Mercado");
            var guest = Share(list, _app.NewClient("Convidado"));
            OpenLists();
            Open("Mercado");

            // Refused by the server (the list is no longer the owner's), the list stays.
            ShoppingList mercado;
            lock (_app.Store)
            {
                mercado = _app.Store.Lists.Single(l => l.IDListShopping == list.IDListShopping);
                // Making the guest the owner on the server gets the delete refused. The list, its
                // invitation and the absence of a delete notification are checked before the owner
                // is restored.
                mercado.IDClient = guest.IDClient;
            }
            Assert.Equal(new[] { "Ocorreu um erro. Tente novamente mais tarde." }, Toasts(() => Ui.Tap("Deletar")));
            Assert.IsType<ListPage>(Phone.Run(() => Screen.Page));
            lock (_app.Store)
            {
                Assert.Contains(mercado, _app.Store.Lists);
                Assert.DoesNotContain(_app.Store.Notifications, n => n.Kind == "delete" && n.IDListShopping == list.IDListShopping);
                Assert.Single(_app.Store.Invitations, i => i.IDListShopping == list.IDListShopping);
                mercado.IDClient = owner.IDClient;
            }

            Ui.Tap("Deletar");
            Ui.WaitForPage<SelectShoppingListPage>();
            Assert.Empty(ListsOf(owner.IDClient));
            lock (_app.Store)
            {
                // A real delete returns to the lists page and sends the guest one "delete"
                // notification.
                Assert.Single(_app.Store.Notifications, n => n.Kind == "delete" && n.IDClient == guest.IDClient && n.IDListShopping == list.IDListShopping);
            }

            var me = _app.SignIn();
            var shared = NewList(_app.NewClient("Dona").IDClient, "Padaria");
            // A newly signed-in user becomes the guest of another client's list, which it later
            // leaves.
            Share(shared, me);
            // Having gone back from the lists once, leaving a list still returns to the lists.
            OpenLists();
            Ui.Back();
            OpenLists();
            Open("Padaria");
            Ui.Tap("sair da lista");
            Ui.WaitForPage<SelectShoppingListPage>();
            // Leaving takes the list off both this user's lists on the server and the lists page.
            Assert.Empty(ListsOf(me.IDClient));
            Assert.DoesNotContain("Padaria", _app.ScreenText());
        }

        [Fact]
        public void ListsNeedARegisteredUserAndANewNameThatIsNotEmpty()
        {
            _app.SignOut();
            var page = Phone.Run(() => Screen.Page);
            // The queued answer declines the registration alert, so the app must stay on the page
            // it was on.
            Phone.Answers.Enqueue("cancel");
            var lines = Printed(() => Ui.OpenMenu("Listas de compras"));
            Assert.Contains("alert: Usuário não Cadastrado - Para utilizar esse recurso é necessário se cadastrar. Cadastrar-se agora? [Sim | Não]", lines);
            Assert.Same(page, Phone.Run(() => Screen.Page));

            var user = _app.SignIn();
            NewList(user.IDClient, "Feira");
            OpenLists();
            var toasts = Toasts(() =>
            {
                Ui.Tap("Nova lista");
                Ui.Tap("Confirmar");
                // An empty name, then the existing name "Feira", each give a toast and leave the
                // creation popup on top; Cancelar closes it.
                Ui.Type("txbListName", "Feira");
                Ui.Tap("Confirmar");
                Assert.IsType<CreateNewListShopping>(Ui.Top);
                Ui.Tap("Cancelar");
            });
            Assert.Equal(new[] { "Por favor, preencha o nome da lista de compras.", "Essa lista de compras já existe!" }, toasts);
            // Neither attempt created a list: the user still has only the one made through the
            // API.
            Assert.Single(ListsOf(user.IDClient));
        }

        [Fact]
        public void TheToolbarActionsOnAnEmptyListOnlySayItIsEmpty()
        {
            var user = _app.SignIn();
            NewList(user.IDClient, "Vazia");
            OpenLists();
            Open("Vazia");
            var toasts = Toasts(() =>
            {
                Ui.Tap("Desmarcar todos");
                Ui.Tap("Zerar quantidades");
                Ui.Tap("Limpar");
            });
            // Each of the three actions prints the same empty-list toast.
            Assert.Equal(Enumerable.Repeat("A lista está vazia.", 3), toasts);
        }

        private static void OpenLists()
        {
            Ui.OpenMenu("Listas de compras");
            Ui.WaitForPage<SelectShoppingListPage>();
        }

        private static void Open(string listName)
        {
            Ui.TapRow(l => ((ShoppingList)l).ListName == listName);
            Ui.WaitForPage<ListPage>();
        }

        /// <summary>The lines the screen shows while the action runs.</summary>
        private static List<string> Printed(Action action)
        {
            var start = AppFixture.LineCount;
            // The count is taken before the action, and the lines are read once the app is idle,
            // so the slice holds what was printed from the action on.
            action();
            return AppFixture.LinesSince(start);
        }

        /// <summary>The texts of the toasts shown while the action runs.</summary>
        private static List<string> Toasts(Action action) => Printed(action).Where(line => line.StartsWith("toast")).Select(line => line.Substring(line.IndexOf(" - ") + 3)).ToList();

        /// <summary>
        /// Blocks on the call and takes the created list from the response's Result.
        /// </summary>
        private ShoppingList NewList(int client, string name) => _api.CreateNewListShopping(_app.Server.BaseAddress, client, name).Result.Result;

        /// <summary>The list's owner invites the guest, who accepts.</summary>
        private User Share(ShoppingList list, User guest)
        {
            _api.PostNewInvitation(_app.Server.BaseAddress, list.IDClient, guest.IDClient, list.IDListShopping).Wait();
            int invitation;
            lock (_app.Store)
            {
                // The newest matching invitation is the one just posted. The guest accepts it, and
                // the acceptance must report true.
                invitation = _app.Store.Invitations.Last(i => i.IDListShopping == list.IDListShopping && i.IDGuest == guest.IDClient).ID;
            }
            Assert.True(_api.PostAnswerSharedlist(_app.Server.BaseAddress, invitation, true).Result);
            return guest;
        }

        private List<ShoppingList> ListsOf(int client) => _api.GetAllListShoppings(_app.Server.BaseAddress, client).Result;

        /// <summary>
        /// Throws unless exactly one of the list's items has the product name.
        /// </summary>
        private ListShoppingProduct Item(int client, ShoppingList list, string product) => Items(client, list).Single(i => i.Product == product);

        private List<ListShoppingProduct> Items(int client, ShoppingList list) => _api.GetAllListShoppingProducts(_app.Server.BaseAddress, client, list.IDListShopping).Result.ToList();
    }
}
