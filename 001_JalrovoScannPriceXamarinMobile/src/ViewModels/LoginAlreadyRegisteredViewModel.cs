/*
 * Runs the email-and-password login for an existing account or, in registration mode, passes the
 * credentials on to the account creation page. Email and Senha are bound from the page.
 * LoadUserCommand runs LoadUser, which checks them with IsValidEmail and IsValidSenha before
 * choosing a path. On the login path it refuses when a user is already stored locally. Otherwise
 * it fetches the user from the web API, updates it there, stores it locally, marks the app as
 * registered and logged in, refreshes the push token and shows the main page.
 * ForgotPasswordCommand opens the password recovery page with the typed email.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Helper;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class LoginAlreadyRegisteredViewModel : INotifyPropertyChanged
    {
        private string _email;
        private string _senha;
        private readonly IUserApi _userApi;
        private readonly IToastNotificator _notificator;
        private readonly LoginAlreadyRegistered _page;
        /// <summary>
        /// True selects the registration path in LoadUser, false the login path.
        /// </summary>
        private readonly bool _typeLogin;

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                OnPropertyChanged();
            }
        }

        public string Senha
        {
            get { return _senha; }
            set
            {
                _senha = value;
                OnPropertyChanged();
            }
        }

        public LoginAlreadyRegisteredViewModel(LoginAlreadyRegistered page, bool typeLogin)
        {
            _page = page;
            _userApi = DependencyService.Get<IUserApi>();
            _notificator = DependencyService.Get<IToastNotificator>();
            _typeLogin = typeLogin;
        }

        public ICommand LoadUserCommand
        {
            get { return new Command(LoadUser); }
        }

        /// <summary>
        /// This is async void so it can serve as a command handler. The whole body sits inside the
        /// try, so any failure shows the generic error toast instead of leaving the method.
        /// </summary>
        public async void LoadUser()
        {
            try
            {
                // Email is optional here. A null or empty email skips format checking and carries
                // on, while a non-empty one must pass IsValidEmail.
                if (!string.IsNullOrEmpty(Email))
                {
                    if (!IsValidEmail(Email))
                    {
                        await _notificator.Notify(ToastNotificationType.Error, "ScannPrice",
                            "Por favor, informe um email válido.", TimeSpan.FromSeconds(2));
                        return;
                    }
                }

                if (!IsValidSenha(Senha))
                {
                    await _notificator.Notify(ToastNotificationType.Error, "ScannPrice",
                        "Por favor, sua senha deve conter entre de 6 e 25 caracteres.", TimeSpan.FromSeconds(2));
                    return;
                }

                // Registration mode stops here, before any local or remote lookup, and hands the
                // validated credentials to the account creation page.
                if (_typeLogin)
                {
                    await _page.Navigation.PushAsync(new CreateUser(Email, Senha, false));
                    return;
                }

                // dont let login with another user if there is already an user logged
                var currentUser = App.DatabaseUser.GetItems()
                    .FirstOrDefault(); // guarda o usuario já logado para verificar se existe
                if (currentUser != null)
                {
                    await _notificator.Notify(ToastNotificationType.Error, "ScannPrice",
                        "Você já esta logado!", TimeSpan.FromSeconds(2));
                    return;
                }

                // A null result is treated as no account matching this email and password.
                var user = await _userApi.LoadUser(App.CurrentConfiguration.WebApiAddress, Email, Senha);

                if (user == null)
                {
                    await _notificator.Notify(ToastNotificationType.Error, "ScannPrice",
                        "Conta não foi encontrada. Por favor, verifique login e senha.", TimeSpan.FromSeconds(2));
                    return;
                }

                // The remote update, the local save and both property flags run in this order
                // before the main page is shown. If any step throws, the later steps are skipped
                // and the catch shows the generic error.
                await _userApi.Update(App.CurrentConfiguration.WebApiAddress, user);

                App.DatabaseUser.SaveItem(user);

                App.Current.Properties["IsRegistered"] = true;

                Application.Current.Properties["IsLoggedIn"] = true;

                await UpdatePushTokenAsync();

                await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message,
                    AppResources.changed_with_success_createuserpage, TimeSpan.FromSeconds(2));

                App.Current.ShowMainPage();
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater,
                    TimeSpan.FromSeconds(3));
            }
        }

        private async Task UpdatePushTokenAsync()
        {
            await NotificationTokenUpdater.UpdatePushTokenAsync();
        }

        public ICommand ForgotPasswordCommand
        {
            get { return new Command(ForgotPassword); }
        }

        private async void ForgotPassword(object obj)
        {
            await _page.Navigation.PushAsync(new LoginForgot(Email));
        }

        public bool IsValidEmail(string email)
        {
            return new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$").Match(email).Success;
        }

        //Senha deve conter entre 6 e 25 caracteres
        public bool IsValidSenha(string senha)
        {
            if (string.IsNullOrEmpty(senha))
            {
                return false;
            }

            // Both bounds are inclusive: a length of 5 fails, 6 and 25 pass, and 26 fails.
            if (senha.Length < 6)
            {
                return false;
            }

            if (senha.Length > 25)
            {
                return false;
            }

            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
