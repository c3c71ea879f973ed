/*
 * Backs the screen shown when the app has no usable connection. ReloadCommand checks that the
 * device is connected and that ReachableHost answers within 5000 milliseconds, then removes this
 * modal page; otherwise the page stays and IsBusy drops back to false. ExitCommand asks the
 * platform navigation helper to close the app.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Connectivity;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using ICommand = System.Windows.Input.ICommand;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class NoConnectionViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The host (and port) Reload waits for; the code's own unless set to another one, e.g. the
        /// store server's replacement on this machine.
        /// </summary>
        public static Uri ReachableHost { get; set; } = new Uri("http://www.scanner-host.example/");

        public NoConnectionViewModel()
        {
            _isBusy = false;
            _message = DependencyService.Get<Services.IMessageService>();
            _notificator = DependencyService.Get<IToastNotificator>();
        }


        /// <summary>
        /// IsBusy is true for the whole check and is reset in finally, after a successful pop, a
        /// failed check or a swallowed exception alike.
        /// </summary>
        private async void Reload(object obj)
        {
            try
            {
                IsBusy = true;
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Only the host name and port of ReachableHost are used, and 5000 is the
                    // timeout in milliseconds; an http URI with no port gives port 80.
                    if (await CrossConnectivity.Current.IsRemoteReachable(ReachableHost.Host, ReachableHost.Port, 5000))
                    {
                        // Pops the modal from the current main page, so this screen is expected to
                        // have been pushed modally there.
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                        return;
                    }
                }
                else
                {
                    // With no network at all, waits one second before IsBusy drops back to false.
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void Exit(object obj)
        {
            try
            {
                // KillApp is supplied by the platform INavigationHelper; a failure there is
                // swallowed and the app stays open.
                DependencyService.Get<INavigationHelper>().KillApp();
            }
            catch (Exception e)
            {
            }
        }

        #region Propertys, Evente, Commands
        private Services.IMessageService _message;

        private IToastNotificator _notificator;



        private Color _backGroundColor;

        private bool _isBusy;
        /// <summary>
        /// Raises PropertyChanged only on a real change, so the bound busy indicator toggles once
        /// per reload.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (value == _isBusy)
                    return;
                _isBusy = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read of these properties wraps the handler in a new Command.
        /// </summary>
        public ICommand ReloadCommand => new Command(Reload);

        public ICommand ExitCommand => new Command(Exit);
        #endregion
    }
}
