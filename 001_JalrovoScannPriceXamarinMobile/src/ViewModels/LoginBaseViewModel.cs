/*
 * Drives the first login screen, choosing its message and whether the already-registered option is
 * enabled from the stored IsRegistered flag. It exposes three commands that move on to the next
 * page. LoginAlreadyExistCommand and RegisterCommand both open the LoginAlreadyRegistered page, in
 * login mode (false) and registration mode (true) respectively. LoginFBCommand goes through the
 * injected navigation service to the LoginFacebook page.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class LoginBaseViewModel : INotifyPropertyChanged
    {
        public INavigationService _navigation;
        private readonly LoginBase _page;
        private string _msg;
        private bool _isEnabledAlreadyRegistered;

        public string Msg
        {
            get { return _msg; }
            set
            {
                _msg = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnabledAlreadyRegistered
        {
            get { return _isEnabledAlreadyRegistered; }
            set
            {
                _isEnabledAlreadyRegistered = value;
                OnPropertyChanged();
            }
        }

        public LoginBaseViewModel(LoginBase page)
        {
            // The IsRegistered property must already exist and hold a bool, or the indexer or cast
            // throws here. An unregistered user sees the registration prompt with the
            // already-registered option enabled. A registered user sees the update message with
            // that option disabled.
            if (!(bool) App.Current.Properties["IsRegistered"])
            {
                Msg = AppResources.make_registration;
                IsEnabledAlreadyRegistered = true;
            }
            else
            {
                Msg = AppResources.register_update;
                IsEnabledAlreadyRegistered = false;
            }

            _navigation = DependencyService.Get<INavigationService>();
            _page = page;
        }

        public ICommand LoginAlreadyExistCommand
        {
            get { return new Command(LoginAlreadyExist); }
        }

        private void LoginAlreadyExist(object obj)
        {
            // The push is started but not awaited, so the command returns at once; Register below
            // does the same.
            _page.Navigation.PushAsync(new LoginAlreadyRegistered(false));
        }

        public ICommand LoginFBCommand
        {
            get { return new Command(LoginFB); }
        }

        private void LoginFB(object obj)
        {
            // Chama a página de login
            _navigation.NavigateTo(new LoginFacebook());
        }

        public ICommand RegisterCommand
        {
            get { return new Command(Register); }
        }

        private void Register(object obj)
        {
            _page.Navigation.PushAsync(new LoginAlreadyRegistered(true));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
