/*
 * Login page code-behind: the constructor fetches the toast service, builds the layout, sets the
 * title, starts a server-error check and binds a view model. Pressing back shows the main page
 * instead.
 */
using System.Threading.Tasks;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class LoginBase
    {
        private LoginBaseViewModel _vm;

        private IToastNotificator _notificator;

        public LoginBase()
        {
            _notificator = DependencyService.Get<IToastNotificator>();

            InitializeComponent();

            Title = AppResources.login;

            var serverError = new ServerError();
            // Not awaited, so the constructor carries on while the check runs on a thread-pool
            // thread.
            Task.Run(async () => { await serverError.CallPageError(this); });

            _vm = new LoginBaseViewModel(this);
            BindingContext = _vm;
        }

        protected override bool OnBackButtonPressed()
        {
            App.Current.ShowMainPage();
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }
    }
}
