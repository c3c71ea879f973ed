/*
 * Drives a server-unavailable screen with two commands. Reload asks the app-version endpoint
 * whether the server answers and, on HTTP 200, switches back to the main page. Exit asks the
 * platform navigation helper to close the app. IsBusy is true while a reload runs, so the view can
 * show progress. Failures in both commands are swallowed and leave the screen as it was.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Service.AppVersion;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class ServerDownViewModel : INotifyPropertyChanged
    {
        private readonly IMessageService _message;
        private Color _backGroundColor;
        private readonly IToastNotificator _notificator;
        private readonly IAppVersionApi _appVersion;

        private bool _isBusy;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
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

        public ICommand ReloadCommand
        {
            get { return new Command(Reload); }
        }

        public ICommand ExitCommand
        {
            get { return new Command(Exit); }
        }

        private void Exit(object obj)
        {
            try
            {
                // The helper is resolved when the command runs, from the platform's
                // DependencyService registration.
                var navigationHelper = DependencyService.Get<INavigationHelper>();

                navigationHelper.KillApp();
            }
            catch (Exception)
            {
            }
        }

        public ServerDownViewModel()
        {
            _isBusy = false;
            _message = DependencyService.Get<IMessageService>();
            _notificator = DependencyService.Get<IToastNotificator>();
            _appVersion = DependencyService.Get<IAppVersionApi>();
        }

        /// <summary>
        /// Runs as an async void command handler, so it cannot be awaited, and IsBusy is the only
        /// outward sign that it is running.
        /// </summary>
        private async void Reload(object obj)
        {
            try
            {
                IsBusy = true;

                var response =
                    await _appVersion.GetAppVersionInfo(App.CurrentConfiguration.WebApiAddress,
                        App.CurrentConfiguration.DataBaseMatrix);

                // Any status other than OK counts as still down, and the one-second delay keeps
                // IsBusy true for at least that long before the screen is enabled again.
                if (response.HttpStatusCode == HttpStatusCode.OK)
                {
                    App.Current.ShowMainPage();
                    return;
                }

                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every path, including after ShowMainPage and after a swallowed
                // exception.
                IsBusy = false;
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
