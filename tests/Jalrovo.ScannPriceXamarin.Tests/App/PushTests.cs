/*
 * Drives the app through pushes fed to its messaging service with Push.Send and Push.RefreshToken.
 * Each test then checks three things: the notifications the phone shows, the pages and popups the
 * UI reaches, and the records the test server's store holds. A test signs a user in or out through
 * the shared AppFixture and sets up server data with ListShoppingApi or by editing the store. It
 * then sends a message with Send and waits with Shown or the Ui helpers. Send pairs its extra
 * arguments as key, value, key, value, so their order matters. Every direct read or write of
 * _app.Store here is done inside lock (_app.Store).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Firebase.Messaging;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;
using Xunit;
using ListPage = Jalrovo.ScannPriceXamarin.Mobile.View.ListShopping;
using ShoppingList = Jalrovo.ScannPriceXamarin.Model.ListShopping;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// Push messages as Firebase delivers them to the app: shared lists, promotions, polls, the
    /// registration invite, and the device's token.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PushTests
    {
        /// <summary>
        /// The collection fixture shared by every test of AppCollection: the running app, its
        /// server with its store, and the sign-in helpers.
        /// </summary>
        private readonly AppFixture _app;
        /// <summary>
        /// Calls the server's shopping-list endpoints, each with the server's base address, so
        /// tests can set up or check data as the app would.
        /// </summary>
        private readonly ListShoppingApi _api = new ListShoppingApi();

        /// <summary>
        /// xUnit passes in the collection's fixture, so the app and server are the same for every
        /// test of this class.
        /// </summary>
        public PushTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void AnInvitationIsAskedOnTheListsPageAndAcceptedThenTheListIsTheGuests()
        {
            // The guest has no list yet: the page asks once all the same.
            var guest = _app.SignIn();
            var owner = _app.NewClient("Dona Lúcia");
            var list = NewList(owner.IDClient, "Churrasco");
            // The invitation is made on the server, and the server's notification record for the
            // guest carries the shared-list id the push must hold.
            _api.PostNewInvitation(_app.Server.BaseAddress, owner.IDClient, guest.IDClient, list.IDListShopping).Wait();
            ScannPriceServer.Notification invitation;
            lock (_app.Store)
            {
                // Single fails the test if the server kept no invitation notice for the guest, or
                // more than one.
                invitation = _app.Store.Notifications.Single(n => n.Kind == "invitation" && n.IDClient == guest.IDClient);
            }

            // The data keys IDSharedList, ListName and OwnerUserName are the fields the app needs
            // to build the answer popup's question.
            Send("Lista compartilhada", "IDSharedList", invitation.IDSharedList.ToString(), "ListName", invitation.ListName, "OwnerUserName", owner.Name);
            Assert.NotNull(Shown("Lista compartilhada"));
            Ui.OpenMenu("Listas de compras");
            Ui.WaitForPage<SelectShoppingListPage>();
            // Opening the lists page leaves the answer popup as the only popup on the stack.
            Assert.IsType<AnswerInvitationPopup>(Assert.Single(Phone.Run(() => PopupNavigation.PopupStack.ToList())));
            Assert.Contains("O usuário Dona Lúcia está convidando você para participar da lista de compras: Churrasco. Deseja aceitar?", _app.ScreenText());
            // Turns the popup's only Switch on, on the UI thread, before Ok; the checks below then
            // expect acceptance.
            Phone.Run(() => Ui.Views(Ui.Top).OfType<Switch>().Single().IsToggled = true);
            Ui.Tap("Ok");

            // After Ok the popup is gone and the list is on screen. The guest's lists on the
            // server include it, and the owner has exactly one accepted notice for that shared
            // list.
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            Assert.Contains("Churrasco", _app.ScreenText());
            Assert.Contains(_api.GetAllListShoppings(_app.Server.BaseAddress, guest.IDClient).Result, l => l.IDListShopping == list.IDListShopping);
            lock (_app.Store)
            {
                Assert.Single(_app.Store.Notifications, n => n.Kind == "accepted" && n.IDClient == owner.IDClient && n.IDSharedList == invitation.IDSharedList);
            }
        }

        [Fact]
        public void AListChangeReloadsTheOpenList()
        {
            var user = _app.SignIn();
            var list = NewList(user.IDClient, "Casa");
            // Posted with amount 1 so the list is open with content; the later post with 4 is what
            // the screen must show after the reload.
            _api.PostListShoppings(_app.Server.BaseAddress, user.IDClient, 1, 1, list.IDListShopping).Wait();
            OpenList("Casa");
            Assert.DoesNotContain("Tomate", _app.ScreenText());

            // Tomatoes go on the list from another phone.
            _api.PostListShoppings(_app.Server.BaseAddress, user.IDClient, 5, 4, list.IDListShopping).Wait();
            // The ListChangeNotification key makes the app reload the open list; without that
            // reload "Tomate" never appears.
            Send("Lista alterada", "ListChangeNotification", "true");
            _app.WaitForText("Tomate");
            // Takes the "Tomate" line and the line after it, which shows the amount 4 posted
            // above.
            Assert.Equal(new[] { "Tomate", "4" }, _app.ScreenText().SkipWhile(line => line != "Tomate").Take(2));
        }

        [Fact]
        public void ADeletedListTakesItsGuestBackToTheListsAndAGuestLeavingIsToldToTheOwner()
        {
            // The guest has the list open when its owner deletes it.
            var guest = _app.SignIn();
            var owner = _app.NewClient("Dona Rita");
            var list = NewList(owner.IDClient, "Padaria");
            _api.PostNewInvitation(_app.Server.BaseAddress, owner.IDClient, guest.IDClient, list.IDListShopping).Wait();
            lock (_app.Store)
            {
                // Marks the invitation accepted straight in the store, so the list is among the
                // guest's lists without going through the popup.
                _app.Store.Invitations.Single(i => i.IDListShopping == list.IDListShopping).Accepted = true;
            }
            OpenList("Padaria");
            // The owner's delete on the server must succeed before the push tells the guest.
            Assert.True(_api.DeleteCartProduct(_app.Server.BaseAddress, owner.IDClient, list.IDListShopping).Result);
            // Later checks read only the app's output written after this point.
            var start = AppFixture.LineCount;
            Send("Lista excluída", "ListDeleteNotification", "true", "NameList", "Padaria");
            // The deletion push moves the guest off the list page back to list selection, where
            // the deleted list no longer shows.
            Ui.WaitForPage<SelectShoppingListPage>();
            Assert.DoesNotContain("Padaria", _app.ScreenText());

            // A guest leaves the owner's open list: the owner is told, and the list stays open.
            var me = _app.SignIn();
            NewList(me.IDClient, "Feira");
            OpenList("Feira");
            Send("Saiu da lista", "ListExitNotification", "true", "NameList", "Feira");
            // The exit push shows as a success toast with its title and body, and not as a page
            // change.
            Assert.Contains("toast (Success): Saiu da lista - ScannPrice", AppFixture.LinesSince(start));
            Assert.IsType<ListPage>(Phone.Run(() => Screen.Page));
            // Neither push left its notification in the status bar.
            Assert.DoesNotContain(Phone.Notifications, n => n.Title == "Lista excluída" || n.Title == "Saiu da lista");
        }

        [Fact]
        public void TappingAPromotionShowsItsImageAndCountsTheLoginFromThePush()
        {
            var user = _app.SignIn();
            // The image is served by the test server, so the popup can load it.
            var image = _app.Server.BaseAddress + "ofertas/relampago.png";
            // Push id 41 is checked later on the login statistic; an image URL makes the
            // notification big-picture.
            Send("Oferta relâmpago", "IDPush", "41", "PopupImageURL", image, "PopupImageURLPreview", image);
            var notification = Shown("Oferta relâmpago");
            Assert.IsType<Notification.BigPictureStyle>(notification.NotificationStyle);
            try
            {
                // Tapping the notification opens the app, which then shows AdPopupPage with the
                // pushed image.
                notification.Tap();
                Assert.True(Phone.WaitUntil(() => PopupNavigation.PopupStack.LastOrDefault() is AdPopupPage, AppFixture.Timeout));
                var popup = Phone.Run(() => PopupNavigation.PopupStack.Last());
                Assert.Equal(image, Phone.Run(() => ((UriImageSource)popup.FindByName<Image>("popupImage").Source).Uri.ToString()));
                // Tapping the image records a "users" statistic whose login carries push id 41 and
                // the user's id.
                Ui.Tap(popup.FindByName<Image>("popupImage"));
                lock (_app.Store)
                {
                    Assert.Contains(_app.Store.Statistics, s => s.Kind == "users" && s.Data is StatLogin login && login.IDPush == 41 && login.IDUser == user.IDClient);
                }
            }
            finally
            {
                // The push's extras stay in the app's properties; later openings of the home page
                // are not from this push.
                Phone.Run(() =>
                {
                    Mobile.App.Current.Properties.Remove("popupImageURL");
                    Mobile.App.Current.Properties.Remove("idPush");
                });
            }
        }

        [Fact]
        public void AVideoNotifiesWithItsPictureAndOpensItsLink()
        {
            var video = "https://www.youtube.com/watch?v=ScannPrice02";
            // A video URL alone is enough for a big-picture notification.
            Send("Vídeo novo", "IDPush", "43", "PopupVideoURL", video);
            var notification = Shown("Vídeo novo");
            Assert.IsType<Notification.BigPictureStyle>(notification.NotificationStyle);
            // The tap's intent is a view intent on the video URL itself, not one that opens the
            // app's own pages.
            Assert.Equal(Intent.ActionView, notification.ContentIntent.Intent.Action);
            Assert.Equal(video, notification.ContentIntent.Intent.Data.ToString());

            // A short link has the video's id at its end.
            Send("Vídeo curto", "IDPush", "44", "PopupVideoURL", "https://youtu.be/ScannPrice02");
            Assert.IsType<Notification.BigPictureStyle>(Shown("Vídeo curto").NotificationStyle);
        }

        [Fact]
        public void APollsAnswerReachesTheServer()
        {
            // Two answers and IDPesquisa make a poll; the answers become action buttons in order,
            // A then B.
            Send("Pesquisa", "IDPush", "42", "RespostaA", "Sim", "RespostaB", "Não", "IDPesquisa", "7");
            var notification = Shown("Pesquisa");
            Assert.Equal(new[] { "Sim", "Não" }, notification.Actions.Select(a => a.Title));
            // Pressing the second action sends answer "B" for poll 7; WaitIdle lets the app finish
            // that call before the store is read.
            notification.Press("Não");
            Phone.WaitIdle(AppFixture.Timeout);
            lock (_app.Store)
            {
                Assert.Contains(_app.Store.Answers, a => a.IDPesquisa == 7 && a.RespostaAouB == "B");
            }
            // Answering also clears the notification.
            Assert.DoesNotContain(notification, Phone.Notifications);
        }

        [Fact]
        public void ARegistrationInviteOpensTheRegistration()
        {
            // With no user signed in, Ok on the invite leads to LoginBase.
            _app.SignOut();
            Send("Cadastre-se", "IsRegisterNotification", "true");
            Shown("Cadastre-se").Press("Ok");
            Ui.WaitForPage<LoginBase>();
        }

        [Fact]
        public void ANewTokenReachesTheServerWithTheUser()
        {
            var user = _app.SignIn();
            // The device's token, then a new one.
            Push.RefreshToken("token-" + Guid.NewGuid().ToString("N"));
            // Waiting between the two refreshes lets the first token be handled before the second
            // arrives, so the second is the last one sent.
            Phone.WaitIdle(AppFixture.Timeout);
            var token = "token-" + Guid.NewGuid().ToString("N");
            Push.RefreshToken(token);
            Phone.WaitIdle(AppFixture.Timeout);
            // The service sends the user's new token without waiting for it.
            _app.WaitForServer(store => store.Clients.Single(c => c.IDClient == user.IDClient).NotificationToken == token);
            lock (_app.Store)
            {
                var client = _app.Store.Clients.Single(c => c.IDClient == user.IDClient);
                // The server keeps the last token with IsAndroid set, and the phone's local token
                // store holds it as its first item.
                Assert.Equal((token, true), (client.NotificationToken, client.IsAndroid));
            }
            Assert.Equal(token, Phone.Run(() => Mobile.App.NotificationToken.GetItems().First().Token));

            // A token that comes while the app's Forms side is not running is kept all the same.
            token = "token-" + Guid.NewGuid().ToString("N");
            // Clearing Application.Current runs the refresh with no Forms app; the finally
            // restores it so later tests find the app.
            var app = Xamarin.Forms.Application.Current;
            Xamarin.Forms.Application.Current = null;
            try
            {
                Push.RefreshToken(token);
                Phone.WaitIdle(AppFixture.Timeout);
            }
            finally
            {
                Xamarin.Forms.Application.Current = app;
            }
            // Even then the token reaches local storage.
            Assert.Equal(token, Phone.Run(() => Mobile.App.NotificationToken.GetItems().First().Token));
        }

        /// <summary>A push with the data and a notification with the title arrives.</summary>
        private static void Send(string title, params string[] data)
        {
            // Pairs data as key then value, so ("IDPush", "41") gives values["IDPush"] = "41". A
            // repeated key keeps its last value, and an odd count throws at data[i + 1].
            var values = new Dictionary<string, string>();
            for (var i = 0; i < data.Length; i += 2)
            {
                values[data[i]] = data[i + 1];
            }
            // Every push carries a notification with the given title and the body "ScannPrice";
            // WaitIdle lets the app handle it before the test looks.
            Push.Send(new RemoteMessage(values, new RemoteMessage.Notification(title, "ScannPrice")));
            Phone.WaitIdle(AppFixture.Timeout);
        }

        /// <summary>The notification with the title in the status bar.</summary>
        private static Notification Shown(string title)
        {
            // Waits up to AppFixture.Timeout; when a title repeats, Last returns the newest such
            // notification.
            Assert.True(Phone.WaitUntil(() => Phone.Notifications.Any(n => n.Title == title), AppFixture.Timeout), "no notification: " + title);
            return Phone.Notifications.Last(n => n.Title == title);
        }

        /// <summary>
        /// The first Result waits on the task; the second reads the list out of the response it
        /// returns.
        /// </summary>
        private ShoppingList NewList(int client, string name) => _api.CreateNewListShopping(_app.Server.BaseAddress, client, name).Result.Result;

        /// <summary>
        /// Opens the lists page and taps the row whose list has the name; row items are cast to
        /// ShoppingList, so the cast fails on any other row type.
        /// </summary>
        private static void OpenList(string name)
        {
            Ui.OpenMenu("Listas de compras");
            Ui.WaitForPage<SelectShoppingListPage>();
            Ui.TapRow(l => ((ShoppingList)l).ListName == name);
            Ui.WaitForPage<ListPage>();
        }
    }
}
