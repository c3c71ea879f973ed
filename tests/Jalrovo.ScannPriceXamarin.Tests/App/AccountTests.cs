using System;
using System.Collections.Generic;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// The client's account: register, log in, forgotten password, edit my data, Facebook login,
    /// settings and logout (LoginBase, LoginAlreadyRegistered, CreateUser, LoginForgot,
    /// LoginFacebook, PropertiesPage).
    /// </summary>
    [Collection(AppCollection.Name)]
    public class AccountTests
    {
        /// <summary>
        /// The collection fixture is shared by every test class in AppCollection, so the signed-in
        /// user, the store and the phone settings carry over from one test to the next.
        /// </summary>
        private readonly AppFixture _app;

        public AccountTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void RegisteringANewClientStoresItOnTheServerAndOnThePhoneWithItsPushToken()
        {
            // Starting signed out makes the phone's user table end with only this client, which
            // the Single call below relies on.
            _app.SignOut();
            // A unique token, so the assertions show that registration stored the token refreshed
            // here and not one left behind by another test.
            var token = "token-" + Guid.NewGuid().ToString("N");
            Push.RefreshToken(token);
            // A top-level domain of more than three letters is a valid e-mail too.
            var email = Guid.NewGuid().ToString("N") + "@exemplo.store";

            OpenLogin("Fazer cadastro", email, "segredo1");
            Ui.WaitForPage<CreateUser>();
            Ui.Type("txbName", "Maria Nova");
            // The masked fields take one key at a time, and the store holds them formatted: for
            // example, 52998224725 is stored as 529.982.247-25 and 1133334444 as (11) 3333-4444.
            Keys("txbCPF", "52998224725");
            Keys("txbPhone", "1133334444");
            Keys("txbCep", "01001000");
            Ui.Type("txbNumber", "12");
            // Only the CEP was typed, so the street on screen must have been filled in from it;
            // the city and street assertions below depend on this.
            Assert.Contains("<Praça da Sé>", _app.ScreenText());
            // Confirm tapped again while the first one waits for the server registers once.
            var from = AppFixture.LineCount;
            Ui.TapAtOnce("Confirmar", 3);
            Ui.WaitForPage<Promotions>();
            // With no error toast since from, and with Single on the store below, this shows that
            // the three taps created one client.
            Assert.DoesNotContain(AppFixture.LinesSince(from), line => line.StartsWith("toast (Error)"));

            var client = _app.Store.Clients.Single(c => c.Email == email);
            Assert.Equal(("Maria Nova", "529.982.247-25", "(11) 3333-4444", "01001-000", "São Paulo", "Praça da Sé", "segredo1", token),
                (client.Name, client.CPF, client.CellPhone, client.CEP, client.City, client.Street, client.Senha, client.NotificationToken));
            // The phone keeps exactly one user row, and it carries the server's IDClient and the
            // refreshed token.
            var stored = Phone.Run(() => Mobile.App.DatabaseUser.GetItems().Single());
            Assert.Equal((client.IDClient, email, token), (stored.IDClient, stored.Email, stored.NotificationToken));
        }

        [Fact]
        public void LoggingInWithEmailAndPasswordOnAFreshPhoneLoadsTheClientWhoseDataOpensForEditing()
        {
            // A client of the store's data.
            _app.SignOut();

            OpenLogin("Já sou cadastrado", "joao@example.com", "joao123");
            Ui.WaitForPage<Promotions>();

            // Neither the ID nor the name was typed, so finding them on the phone shows that the
            // login fetched the client from the server.
            var stored = Phone.Run(() => Mobile.App.DatabaseUser.GetItems().Single());
            Assert.Equal((2, "João Souza"), (stored.IDClient, stored.Name));
            Assert.True(Phone.Run(() => (bool)Mobile.App.Current.Properties["IsLoggedIn"]));

            // When the user is already signed in, "Atualizar cadastro" opens CreateUser filled
            // with the client's data, and the CPF appears formatted.
            OpenLogin("Atualizar cadastro", "joao@example.com", "joao123");
            Ui.WaitForPage<CreateUser>();
            Assert.Contains("<529.982.247-25>", _app.ScreenText());
        }

        [Fact]
        public void AForgottenPasswordIsSentByEmail()
        {
            // Signing in and then out leaves a known client on the server and none on the phone,
            // and user supplies the e-mail the mail must go to.
            var user = _app.SignIn();
            _app.SignOut();

            // A null password leaves the page unconfirmed, so the forgotten-password link can be
            // tapped next.
            OpenLogin("Já sou cadastrado", user.Email, null);
            Ui.Tap("Esqueceu sua senha?");
            Ui.WaitForPage<LoginForgot>();
            Ui.Tap("Enviar");
            Ui.WaitForPage<LoginAlreadyRegistered>();

            // The store records the sent mails, and the last one must be addressed to the user and
            // carry the password.
            var sent = _app.Store.Emails.Last();
            Assert.Equal((user.Email, "Olá! Sua senha do ScannPrice é: segredo1"), (sent.email, sent.message));
        }

        [Fact]
        public void EditingMyDataReachesTheServer()
        {
            var user = _app.SignIn();
            // A new address, so the update changes the e-mail as well as the name, and both are
            // checked on the server.
            var email = NewEmail();

            OpenLogin("Atualizar cadastro", email, user.Senha);
            Ui.WaitForPage<CreateUser>();
            Assert.Contains("<Cliente Teste>", _app.ScreenText());
            Ui.Type("txbName", "Cliente Mudado");
            Ui.Tap("Confirmar");
            Ui.WaitForPage<Promotions>();

            var client = _app.Store.Clients.Single(c => c.IDClient == user.IDClient);
            Assert.Equal(("Cliente Mudado", email), (client.Name, client.Email));
            Assert.Equal("Cliente Mudado", Phone.Run(() => Mobile.App.DatabaseUser.GetItems().Single().Name));

            // A server that no longer has the client refuses the change, and the user is told.
            lock (_app.Store)
            {
                // The removal is done under the store's lock so it does not interleave with other
                // access to the store.
                _app.Store.Clients.Remove(client);
            }
            var from = AppFixture.LineCount;
            OpenLogin("Atualizar cadastro", email, user.Senha);
            Ui.WaitForPage<CreateUser>();
            Ui.Type("txbName", "Cliente Sumido");
            Ui.Tap("Confirmar");
            Assert.Contains("toast (Error): :( - Ocorreu um erro. Tente novamente mais tarde.", AppFixture.LinesSince(from));
            // The refused update leaves the phone's row holding the earlier name.
            Assert.Equal("Cliente Mudado", Phone.Run(() => Mobile.App.DatabaseUser.GetItems().Single().Name));
        }

        [Fact]
        public void FacebookLoginSavesTheUserAndBackingOutReturnsHome()
        {
            _app.SignOut();
            // Saved here and restored in finally, because these phone settings are shared with the
            // other tests.
            var (token, profile) = (Phone.FacebookAccessToken, Phone.FacebookProfile);
            try
            {
                // Without an access token the login ends on Promotions with nobody saved.
                Phone.FacebookAccessToken = null;
                Ui.OpenMenu("Entrar");
                Ui.Tap("Entrar com o Facebook");
                Ui.WaitForPage<Promotions>();
                Assert.Empty(Phone.Run(() => Mobile.App.DatabaseUser.GetItems().ToList()));

                var email = NewEmail();
                Phone.FacebookAccessToken = "fb-token";
                // The birthday 05/04/1991 must become 4 May 1991, so the date is read month first;
                // female becomes F, and the id 4242 becomes FacebookID.
                Phone.FacebookProfile = "{\"id\":\"4242\",\"email\":\"" + email + "\",\"first_name\":\"Ana\",\"last_name\":\"Face\",\"gender\":\"female\",\"birthday\":\"05/04/1991\",\"link\":\"https://facebook.example/ana\"}";
                Ui.OpenMenu("Entrar");
                Ui.Tap("Entrar com o Facebook");
                Ui.WaitForPage<Promotions>();

                var client = _app.Store.Clients.Single(c => c.Email == email);
                Assert.Equal(("Ana Face", 4242L, "F", new DateTime(1991, 5, 4)), (client.Name, client.FacebookID, client.Sex, client.BirthDate));
                var stored = Phone.Run(() => Mobile.App.DatabaseUser.GetItems().Single());
                Assert.Equal((client.IDClient, "fb-token"), (stored.IDClient, stored.AccessToken));

                // Without the birthday and gender permissions: no sex, and the default birthday.
                _app.SignOut();
                email = NewEmail();
                Phone.FacebookProfile = "{\"id\":\"4343\",\"email\":\"" + email + "\",\"first_name\":\"Bia\",\"last_name\":\"Face\"}";
                Ui.OpenMenu("Entrar");
                Ui.Tap("Entrar com o Facebook");
                Ui.WaitForPage<Promotions>();
                client = _app.Store.Clients.Single(c => c.Email == email);
                Assert.Equal(("Bia Face", null, new DateTime(2000, 1, 1)), (client.Name, client.Sex, client.BirthDate));

                // A profile that cannot be read: nobody is saved, the user is told and is back on
                // the login page.
                _app.SignOut();
                Phone.FacebookProfile = "{\"id\":\"sem-numero\",\"first_name\":\"Sem\",\"last_name\":\"Id\"}";
                var from = AppFixture.LineCount;
                Ui.OpenMenu("Entrar");
                Ui.Tap("Entrar com o Facebook");
                Ui.WaitForPage<LoginBase>();
                Assert.Contains("toast (Error): :( - Ocorreu um erro. Tente novamente mais tarde.", AppFixture.LinesSince(from));
                Assert.Empty(Phone.Run(() => Mobile.App.DatabaseUser.GetItems().ToList()));
            }
            finally
            {
                (Phone.FacebookAccessToken, Phone.FacebookProfile) = (token, profile);
            }
        }

        [Fact]
        public void SettingsAreSavedAndLogoutForgetsTheUser()
        {
            _app.SignIn();
            // Counts taken beforehand, so the checks see only the logout and toasts that this test
            // adds.
            var logouts = _app.Store.Logouts.Count;
            var from = AppFixture.LineCount;
            try
            {
                Ui.OpenMenu("Configurações");
                Ui.WaitForPage<PropertiesPage>();
                // Saving with nothing changed gives the already-saved toast, and the user stays on
                // the page to edit.
                Ui.Tap("Salvar");
                Assert.Contains("toast (Info): ScannPrice - As configurações já estão salvas.", AppFixture.LinesSince(from));

                TypeUnder("Senha da rede Wi-Fi", "wifi-senha");
                Ui.Tap("Salvar");
                Ui.WaitForPage<Promotions>();
                Assert.Contains("toast (Info): ScannPrice - Configurações salvas!", AppFixture.LinesSince(from));
                // The password is saved both in the phone's configurations table and in
                // App.CurrentConfiguration.
                Assert.Equal("wifi-senha", Phone.Run(() => Mobile.App.DataBaseConfigurations.GetItems().Single().PasswordSSID));
                Assert.Equal("wifi-senha", Mobile.App.CurrentConfiguration.PasswordSSID);

                Ui.OpenMenu("Configurações");
                Ui.Tap("Sair da conta");
                // Logging out opens LoginModalPage and empties the phone's user table.
                Ui.WaitForPage<LoginModalPage>();
                Assert.Empty(Phone.Run(() => Mobile.App.DatabaseUser.GetItems().ToList()));
                // The logout is sent to the server without waiting for it.
                _app.WaitForServer(store => store.Logouts.Count > logouts);
                // WaitForServer returns once the count has grown, and the equality then shows that
                // exactly one logout was sent.
                Assert.Equal(logouts + 1, _app.Store.Logouts.Count);
            }
            finally
            {
                // Runs even if a step failed, clearing the Wi-Fi password and going back to the
                // main page so later tests start from Promotions.
                Phone.Run(() =>
                {
                    var configuration = Mobile.App.CurrentConfiguration;
                    configuration.PasswordSSID = "";
                    Mobile.App.DataBaseConfigurations.Update(configuration);
                    Mobile.App.Current.ShowMainPage();
                });
                Ui.WaitForPage<Promotions>();
            }
        }

        [Fact]
        public void TheLoginPageRefusesABadEmailAShortOrWrongPasswordAndAForgottenPasswordWithoutEmail()
        {
            var user = _app.SignIn();
            _app.SignOut();
            var from = AppFixture.LineCount;

            // maria@exemplo has no top-level domain and gets the invalid e-mail toast; 12345 has
            // five characters, below the six-character minimum; errada1 passes both checks, but
            // the server finds no account.
            OpenLogin("Já sou cadastrado", "maria@exemplo", "segredo1");
            Ui.Type("txbEmail", user.Email);
            Ui.Type("txbSenha", "12345");
            Ui.Tap("Confirmar");
            Ui.Type("txbSenha", "errada1");
            Ui.Tap("Confirmar");
            // Only the toasts are compared, in order, so each of the three confirms must give
            // exactly one.
            Assert.Equal(new[]
            {
                "toast (Error): ScannPrice - Por favor, informe um email válido.",
                "toast (Error): ScannPrice - Por favor, sua senha deve conter entre de 6 e 25 caracteres.",
                "toast (Error): ScannPrice - Conta não foi encontrada. Por favor, verifique login e senha.",
            }, AppFixture.LinesSince(from).Where(line => line.StartsWith("toast")));
            Assert.Empty(Phone.Run(() => Mobile.App.DatabaseUser.GetItems().ToList()));

            // With the e-mail emptied, the forgotten-password path ends on the e-mail and password
            // page, and the last toast asks for an e-mail.
            Ui.Type("txbEmail", "");
            Ui.Tap("Esqueceu sua senha?");
            Ui.Tap("Voltar");
            Ui.WaitForPage<LoginAlreadyRegistered>();
            Assert.Equal("toast (Info): ScannPrice - Insira seu email.", AppFixture.LinesSince(from).Last(line => line.StartsWith("toast")));
        }

        [Fact]
        public void AnEmailAlreadyKnownIsNotRegisteredAgain()
        {
            var user = _app.SignIn();
            _app.SignOut();
            // Counted beforehand, to show that no client is added.
            var clients = _app.Store.Clients.Count;
            var from = AppFixture.LineCount;

            OpenLogin("Fazer cadastro", user.Email, "outra-senha");
            Ui.WaitForPage<CreateUser>();
            Ui.Type("txbName", "Outra Pessoa");
            Ui.Tap("Confirmar");

            Assert.Contains("toast (Success): ScannPrice - Este e-mail já está cadastrado.", AppFixture.LinesSince(from));
            // The known e-mail is refused: the user stays on CreateUser, the store gains no
            // client, and the phone stores nobody.
            Assert.IsType<CreateUser>(Ui.Top);
            Assert.Equal(clients, _app.Store.Clients.Count);
            Assert.Empty(Phone.Run(() => Mobile.App.DatabaseUser.GetItems().ToList()));
        }

        /// <summary>
        /// Opens "Entrar" from the menu, taps the button, and on the e-mail and password page that
        /// follows types what is given (null keeps the field) and confirms.
        /// </summary>
        private static void OpenLogin(string button, string email, string password)
        {
            Ui.OpenMenu("Entrar");
            Ui.WaitForPage<LoginBase>();
            Ui.Tap(button);
            Ui.WaitForPage<LoginAlreadyRegistered>();
            if (email != null)
            {
                Ui.Type("txbEmail", email);
            }
            // Confirm is tapped only when a password is given, so a null password leaves the page
            // open for the caller.
            if (password != null)
            {
                Ui.Type("txbSenha", password);
                Ui.Tap("Confirmar");
            }
        }

        /// <summary>Types into a masked field one key at a time, as the user does.</summary>
        private static void Keys(string name, string text)
        {
            // Each key is appended in its own phone call, so the field's mask handles every change
            // as it does when the user types, and the field is looked up again on each pass.
            foreach (var key in text)
            {
                Phone.Run(() =>
                {
                    var field = Screen.Page.FindByName<InputView>(name);
                    field.Text += key;
                });
            }
            // Waits once, after all the keys, up to AppFixture.Timeout.
            Phone.WaitIdle(AppFixture.Timeout);
        }

        /// <summary>Types into the field under the label that reads the text.</summary>
        private static void TypeUnder(string label, string text)
        {
            Phone.Run(() =>
            {
                var views = Ui.Views(Screen.Page);
                // Skip keeps the label and every view after it, so First takes the first Entry
                // after the label. If no label matches, FindIndex gives -1, Skip keeps all the
                // views, and the page's first Entry is used.
                var below = views.Skip(views.FindIndex(v => (v as Label)?.Text == label));
                below.OfType<Entry>().First().Text = text;
            });
            Phone.WaitIdle(AppFixture.Timeout);
        }

        /// <summary>
        /// A fresh address on every call, so it matches no client already in the store.
        /// </summary>
        private static string NewEmail() => Guid.NewGuid().ToString("N") + "@example.com";
    }
}
