/*
 * Handles the entry screen: it checks whether the web API reports a newer app version and offers
 * two ways in. The user can stay at home or enter with a QR code fetched for the current Wi-Fi
 * SSID. Both paths write the IsLoggedIn, AtHome and Qrcode application properties and ask the
 * ILoginManager to show the main page. Both then post a StatLogin statistic built from the first
 * locally stored user. The _logged field is overwritten by each entry before it is sent, and
 * IsBusy is raised while the QR code lookup runs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.AppVersion;
using Jalrovo.ScannPriceXamarin.Service.Responses;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class LoginViewModel : INotifyPropertyChanged
    {
        private readonly ILoginManager _ilm;
        private readonly IUserApi _userApi;
        private readonly IToastNotificator _notificator;
        private StatLogin _logged;
        private bool _isBusy;
        private readonly LoginPage _loginPage;
        private readonly IAppVersionApi _appVersionApi;
        private readonly IAppInfo _appInfo;

        public LoginViewModel(ILoginManager ilm, LoginPage loginPage)
        {
            _ilm = ilm;
            _userApi = DependencyService.Get<IUserApi>();
            _notificator = DependencyService.Get<IToastNotificator>();
            _appVersionApi = DependencyService.Get<IAppVersionApi>();
            _loginPage = loginPage;
            _appInfo = DependencyService.Get<IAppInfo>();
        }

        /// <summary>
        /// Does nothing when the API reports failure. Otherwise both versions go through
        /// Version.Parse, which throws on malformed text. That exception, like any other here, is
        /// rethrown to the caller.
        /// </summary>
        public async Task VerifyAppVersion()
        {
            try
            {
                var appVersionResponse =
                    await _appVersionApi.GetAppVersionInfo(App.CurrentConfiguration.WebApiAddress,
                        App.CurrentConfiguration.DataBaseMatrix);

                if (!appVersionResponse.Success)
                {
                    return;
                }

                var actualVersion = Version.Parse(_appInfo.GetVersionNumber());
                var apiVersion = Version.Parse(appVersionResponse.Result.Version);
                
                var storeName = string.Empty;

                // Xamarin.Forms runs the first action on iOS and the second on Android. On any
                // other platform neither runs, and storeName stays empty.
                Device.OnPlatform(
                    () => 
                    {
                        storeName = "AppleStore";
                    },
                    () => 
                    {
                        storeName = "GooglePlay";
                    });

                // The prompt appears only when the API version is strictly newer. For example, API
                // "1.2.0" against installed "1.1.5" compares greater than zero and shows it, while
                // an equal or older version shows nothing. The user's answer is not used.
                if (apiVersion.CompareTo(actualVersion) > 0)
                {
                    await
                        App.ShowQuestion("Mercado Exemplo",
                            "Já existe uma versão mais recente deste aplicativo na " + storeName + ". Aconselhamos que você o atualize hoje mesmo para aproveitar as melhorias que implementamos para você. Queremos que nosso aplicativo possa realmente lhe ser útil e que te ajude economizar.",
                            "Ok",
                            "Cancel");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public ICommand LoginByQrCodeCommand
        {
            get { return new Command(LoginByQrCode); }
        }

        public ICommand AtHomeCommand
        {
            get { return new Command(AtHome); }
        }

        /// <summary>
        /// Marks the session as logged in at home with an empty QR code and shows the main page.
        /// Only then is the statistic built and sent.
        /// </summary>
        private async void AtHome(object obj)
        {
            Application.Current.Properties["IsLoggedIn"] = true;
            Application.Current.Properties["AtHome"] = true;
            Application.Current.Properties["Qrcode"] = string.Empty;
            _ilm.ShowMainPage();
            var user = App.DatabaseUser.GetItems()
                .FirstOrDefault(); // guarda o usuario já logado para verificar se existe
            int age = 0; // guarda a idade do usuário
            string sex = null; // guarda o gênero do usuário
            if (user != null)
            {
                // Age is the difference of calendar years only, made positive; month and day are
                // ignored. For example, a birth year 30 years before the current one gives -30,
                // which becomes 30.
                age = user.BirthDate.Year - DateTime.Now.Year;
                if (age < 0)
                {
                    age = Math.Abs(age); // se a idade for negativa, calcular valor absoluto
                }
                sex = user.Sex;
            }
            // estatismticas do login
            _logged = new StatLogin();
            // With no stored user, the statistic goes out with user id 0, age 0 and a null gender.
            _logged.IDUser = user?.IDClient ?? 0;
            _logged.Date = DateTime.Now;
            _logged.Hour = DateTime.Now; // data atual
            _logged.AgeUser = age;
            _logged.Gender = sex;

            // The text "NoQRCode" is sent where the QR code path sends the real code.
            await _userApi.SendLoginStatistic(App.CurrentConfiguration.WebApiAddress, "NoQRCode", _logged);
        }

        private async void LoginByQrCode(object obj)
        {
            try
            {
                // A wait page is pushed without animation while the lookup runs. The finally block
                // pops a page again on every outcome.
                await App.Current.MainPage.Navigation.PushAsync(new WaitPage(), false);
                IsBusy = true;
                var ssid = App.CurrentSSID;

                var qrcode = await _userApi.GetQRCodeBySSID(App.CurrentConfiguration.WebApiAddress, ssid);

                // A null or empty code means no QR code came back for this SSID.
                if (!string.IsNullOrEmpty(qrcode))
                {
                    Application.Current.Properties["Qrcode"] = qrcode;
                    Application.Current.Properties["IsLoggedIn"] = true;
                    Application.Current.Properties["AtHome"] = false;

                    _ilm.ShowMainPage();

                    //bluetooth start
                    var bluetoothEnable = DependencyService.Get<IBeaconManager>().EnableBluetooth();

                    // Save so we know to disable it later
                    Application.Current.Properties["BluetoothEnableByScannPrice"] = bluetoothEnable;

                    var user = App.DatabaseUser.GetItems()
                        .FirstOrDefault();

                    int age = 0; // guarda a idade do usuário
                    string sex = null; // guarda o gênero do usuário
                    if (user != null)
                    {
                        age = user.BirthDate.Year - DateTime.Now.Year;
                        if (age < 0)
                        {
                            age = Math.Abs(age);
                        }
                        sex = user.Sex;
                    }

                    _logged = new StatLogin();
                    _logged.IDUser = user?.IDClient ?? 0;
                    _logged.Date = DateTime.Now;
                    _logged.Hour = DateTime.Now;
                    _logged.AgeUser = age;
                    _logged.Gender = sex;

                    await _userApi.SendLoginStatistic(App.CurrentConfiguration.WebApiAddress, qrcode, _logged);
                }
                else
                {
                    // Without a code, the session falls back to the same at-home state that AtHome
                    // sets. Here, though, the main page is not shown and no statistic is sent; the
                    // user only gets the Wi-Fi check question.
                    Application.Current.Properties["IsLoggedIn"] = true;
                    Application.Current.Properties["AtHome"] = true;
                    Application.Current.Properties["Qrcode"] = string.Empty;
                    var text = AppResources.please_check_wifi_connection_loginpage;

                    await App.ShowQuestion(
                        AppResources.apptitle_message,
                        text,
                        "Ok",
                        "Cancelar");
                }
            }

            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater,
                    TimeSpan.FromSeconds(3));
            }
            finally
            {
                // Runs after success, after the Wi-Fi question or after the error toast alike. It
                // clears IsBusy and pops through the login page's navigation.
                IsBusy = false;
                await _loginPage.Navigation.PopAsync();
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (value == _isBusy)
                {
                    return;
                }

                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
