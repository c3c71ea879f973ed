/*
 * Page whose XAML controls bind to a view model built from the supplied email and from the page
 * itself.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginForgot : BaseLayout
    {
        private LoginForgotViewModel _vm;

        public LoginForgot(string email)
        {
            Title = AppResources.login;
            InitializeComponent();
            // Created after InitializeComponent, so the view model receives a page whose controls
            // already exist.
            _vm = new LoginForgotViewModel(email, this);
            BindingContext = _vm;
        }
    }
}
