/*
 * Exercises the client's points through the app's screens while reading and changing the fake
 * store that the shared AppFixture serves. Each test signs in and goes home, then seeds rows into
 * _app.Store.Points under a lock on the store. It then drives the menus and asserts on three
 * things: screen text, phone log lines read from an index captured before the action, and the
 * store's rows afterwards. Earned, OpenMenu, OpenMyPoints and OpenRecipe are the shared steps.
 * Changes to shared seed data are undone in finally blocks, because later tests in the collection
 * use the same store.
 */
using System;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.Pages;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;
using Xunit;
using MyPoints = Jalrovo.ScannPriceXamarin.Mobile.View.MyPoints;
using PointsERP = Jalrovo.ScannPriceXamarin.Mobile.View.PointsERP;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// Points: earned by the client's actions, the balance and history, redeeming a reward, and
    /// the points the store's ERP keeps for the client's CPF.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PointsTests
    {
        /// <summary>
        /// Action name the store records for a recipe post; used both to seed an earlier earning
        /// and to find the row the tap writes.
        /// </summary>
        private const string FacebookRecipe = "Postar receita no Facebook";

        private readonly AppFixture _app;

        public PointsTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void PointsEarnedByAnActionChangeTheBalanceAndTheHistory()
        {
            var user = _app.SignIn();
            _app.AtHome();
            // Yesterday's entry of 45 makes the balance 45 without being a same-day earning for
            // this action.
            Earned(user.IDClient, "Avaliar a loja", 45, DateTime.Today.AddDays(-1));
            // The balance shows also while the store offers no reward.
            var rewards = _app.Store.Seed["RescueParameters"];
            // Log index so that only lines written after this point are checked for an error
            // toast.
            var start = Phone.Lines.Count;
            try
            {
                lock (_app.Store)
                {
                    foreach (var reward in rewards)
                    {
                        // With every reward disabled, the balance still has to show, and without
                        // an error toast.
                        reward["IsEnabled"] = false;
                    }
                }
                OpenMyPoints();
                Assert.Contains("R$ 45", _app.ScreenText());
                Assert.DoesNotContain(Phone.Lines.Skip(start), line => line.StartsWith("toast (Error)"));
            }
            finally
            {
                // Restored in finally so a failed assertion does not leave the shared store with
                // no enabled rewards for later tests.
                lock (_app.Store)
                {
                    foreach (var reward in rewards)
                    {
                        reward["IsEnabled"] = true;
                    }
                }
            }

            // Posting a recipe on Facebook earns its points: the toast, and the popup of the goal
            // the new balance reaches.
            start = Phone.Lines.Count;
            OpenRecipe(2);
            Ui.TapImage("facebook45x45.png");
            // 45 + 10 gives 55, a balance that reaches the goal whose popup image is checked next.
            Assert.Contains("toast (Success): :) - Parabéns! Você ganhou 10 pontos.", Phone.Lines.Skip(start));
            var popup = Phone.Run(() => PopupNavigation.PopupStack.OfType<AdPopupPage>().Single().FindByName<Image>("popupImage"));
            Assert.Equal("http://portal.shop.example/pontos/meta-50.png", Phone.Run(() => ((UriImageSource)popup.Source).Uri.ToString()));
            Ui.Tap(popup);
            lock (_app.Store)
            {
                // The latest row for this client and action carries the running balance: 45 + 10 =
                // 55.
                Assert.Equal(55, _app.Store.Points.Last(p => p.IDCliente == user.IDClient && p.Acao == FacebookRecipe).Saldo);
            }

            OpenMyPoints();
            Assert.Contains("R$ 55", _app.ScreenText());
            Ui.TapImage("icon_rescue_history.png");
            Ui.WaitForPage<MyPointsHistoric>();
            // Keeps only entry and balance lines; the history lists the newest first, so +10/55
            // comes before +45/45.
            var history = _app.ScreenText().Where(line => line.Contains("+") || line.StartsWith("Saldo")).ToList();
            Assert.Equal(new[] { "Entrada +10", "Saldo: 55", "Entrada +45", "Saldo: 45" }, history);
        }

        [Fact]
        public void ASecondEarningOnTheSameDayEarnsNothing()
        {
            var user = _app.SignIn();
            _app.AtHome();
            // DateTime.Now places the earlier earning on today, so the share that follows must
            // record nothing.
            Earned(user.IDClient, FacebookRecipe, 10, DateTime.Now);

            var start = Phone.Lines.Count;
            OpenRecipe(2);
            Ui.TapImage("facebook45x45.png");
            Assert.Contains(Phone.Lines.Skip(start), line => line.StartsWith("facebook share dialog"));
            Assert.DoesNotContain(Phone.Lines.Skip(start), line => line.Contains("Parabéns"));
            lock (_app.Store)
            {
                // Still only the seeded row: no new points row was written.
                Assert.Single(_app.Store.Points, p => p.IDCliente == user.IDClient);
            }
        }

        [Fact]
        public void AClientWithoutPointsSeesNoBalanceAndNoHistory()
        {
            _app.SignIn();
            _app.AtHome();
            var start = Phone.Lines.Count;
            OpenMyPoints();
            // With no rows the balance reads 0 and an info toast says nothing was found.
            Assert.Contains("0", _app.ScreenText());
            Assert.Contains("toast (Info): :( - Nenhum valor encontrado.", Phone.Lines.Skip(start));
            Ui.TapImage("icon_rescue_history.png");
            // Ends back on MyPoints, while the log shows that the history page was pushed.
            Ui.WaitForPage<MyPoints>();
            Assert.Contains("page: Meus pontos - Histórico (MyPointsHistoric)", Phone.Lines.Skip(start));

            // With no user on the phone, there is no ID to show.
            _app.SignOut();
            OpenMyPoints();
            // Signed out, the ID icon must neither crash nor open a popup.
            Ui.TapImage("icon_rescue_my_id.png");
            Assert.Empty(Phone.Crashes);
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
        }

        [Fact]
        public void RedeemingARewardDropsTheServersBalanceAndOneItDoesNotCoverCannotBeChosen()
        {
            var user = _app.SignIn();
            _app.AtHome();
            Earned(user.IDClient, "Avaliar a loja", 60, DateTime.Today.AddDays(-1));
            OpenMyPoints();
            Ui.TapImage("icon_rescue_points.png");
            Ui.WaitForPage<MyPointsDischarge>();

            // The 150-point reward is more than the 60 balance, so tapping it leaves the list page
            // on top.
            Ui.TapRow(r => ((ParametersRecuePoints)r).PontosAcumulados == 150);
            Assert.IsType<MyPointsDischarge>(Ui.Top);
            // The 50-point reward is covered; the details show 10, which is 60 − 50.
            Ui.TapRow(r => ((ParametersRecuePoints)r).PontosAcumulados == 50);
            Ui.WaitForPage<MyPointsDischargeDetails>();
            Assert.Contains("10", _app.ScreenText());

            // Meanwhile 5 points go elsewhere; 55 still cover the reward. Confirm, tapped twice
            // at once, redeems it once, from the balance as it is now.
            lock (_app.Store)
            {
                // An out row of 5 whose Saldo of 55 becomes the latest balance; max + 1000 keeps
                // its ID clear of existing ones.
                _app.Store.Points.Add(new AccumulatedPoints { IDPontosAcumulados = _app.Store.Points.Max(p => p.IDPontosAcumulados) + 1000, IDCliente = user.IDClient, DataEouS = DateTime.Now, EntradaSaida = "S", Acao = "Resgate", QtdPontos = 5, Saldo = 55, ResgateRef = "R$" });
            }
            var start = Phone.Lines.Count;
            // Two simultaneous taps; the asserts below require exactly one success toast and one
            // 50-point row.
            Ui.TapAtOnce("Confirmar", 2);
            Ui.WaitForPage<MyPointsDischarge>();
            Assert.Equal(new[] { "toast (Success): :) - Resgate realizado! O valor será descontado na sua próxima compra." }, Phone.Lines.Skip(start).Where(line => line.StartsWith("toast")));
            // The value after "Saldo atual:" is 55 − 50 = 5, so the redemption used the current
            // balance, not the 60 read before.
            Assert.Equal("5", _app.ScreenText().SkipWhile(line => line != "Saldo atual:").ElementAt(1));
            lock (_app.Store)
            {
                var redeemed = _app.Store.Points.Last(p => p.IDCliente == user.IDClient);
                // The newest row is an out of 50 leaving 5.
                Assert.Equal(("S", 50, 5), (redeemed.EntradaSaida, redeemed.QtdPontos, redeemed.Saldo));
                Assert.Single(_app.Store.Points, p => p.IDCliente == user.IDClient && p.QtdPontos == 50);
            }
        }

        [Fact]
        public void TheErpsPointsAskForTheCpfThenShowForIt()
        {
            // Without a CPF the page asks for it: declined, nothing opens; accepted, registration.
            _app.SignIn();
            _app.AtHome();
            var start = Phone.Lines.Count;
            // The queued "cancel" declines the CPF alert, so the home page stays on top; the
            // second open ends on registration, and both raise the alert.
            Phone.Answers.Enqueue("cancel");
            OpenMenu(typeof(PointsERP));
            Assert.IsType<Promotions>(Ui.Top);
            OpenMenu(typeof(PointsERP));
            Ui.WaitForPage<LoginBase>();
            Assert.Equal(2, Phone.Lines.Skip(start).Count(line => line.StartsWith("alert: CPF não cadastrado")));

            // Registered with the CPF, the app goes on to the page, with the ERP's points for it.
            _app.SignIn("111.444.777-35");
            Ui.Back();
            Ui.WaitForPage<PointsERP>();
            Assert.Contains("1.250,500", _app.ScreenText());
        }

        /// <summary>
        /// Adds an entry row whose Saldo equals its points, so it is the whole balance only when
        /// the client has no other rows; Max needs Points to be non-empty.
        /// </summary>
        private void Earned(int client, string action, int points, DateTime when)
        {
            lock (_app.Store)
            {
                _app.Store.Points.Add(new AccumulatedPoints { IDPontosAcumulados = _app.Store.Points.Max(p => p.IDPontosAcumulados) + 1000, IDCliente = client, DataEouS = when, EntradaSaida = "E", Acao = action, QtdPontos = points, Saldo = points, ResgateRef = "R$" });
            }
        }

        private static void OpenMyPoints()
        {
            OpenMenu(typeof(MyPoints));
            Ui.WaitForPage<MyPoints>();
        }

        /// <summary>Two menu items read "Meus pontos": this picks the one that opens the page.</summary>
        private static void OpenMenu(Type page)
        {
            // Waiting before selecting lets the menu exist; waiting after lets the navigation
            // finish before callers check the top page.
            Phone.WaitIdle(AppFixture.Timeout);
            Phone.Run(() =>
            {
                // Matches by TargetType rather than label, because two items share the text "Meus
                // pontos".
                var menu = Screen.Pages.OfType<MenuPage>().Single().Menu;
                menu.SelectedItem = menu.ItemsSource.Cast<Mobile.Pages.MenuItem>().Single(item => item.TargetType == page);
            });
            Phone.WaitIdle(AppFixture.Timeout);
        }

        /// <summary>
        /// Goes through the Receitas list to the details of the recipe whose IDRecipe matches.
        /// </summary>
        private static void OpenRecipe(int id)
        {
            Ui.OpenMenu("Receitas");
            Ui.WaitForPage<Recipe>();
            Ui.TapRow(r => ((Recipes)r).IDRecipe == id);
            Ui.WaitForPage<RecipeDetail>();
        }
    }
}
