/*
 * Login page that binds a view model built from the page and a login flag, and on each appearance
 * fills the email box from the first stored user record. Focus then goes to the password box if an
 * email is present, otherwise to the email box.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;

using System.Linq;
using Xamarin.Forms.Xaml;
using Jalrovo.ScannPriceXamarin.Service;
using Jalrovo.ScannPriceXamarin.Mobile.Controls;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class LoginAlreadyRegistered : BaseLayout
    {
        private LoginAlreadyRegisteredViewModel _vm;

        /// <summary>
        /// typeLogin is only passed on, unchanged, to the view model.
        /// </summary>
        public LoginAlreadyRegistered(bool typeLogin)
        {
            Title = AppResources.login;

            InitializeComponent();

            _vm = new LoginAlreadyRegisteredViewModel(this, typeLogin);

            BindingContext = _vm;
        }

        protected async override void OnAppearing()
        {

            var user = App.DatabaseUser.GetItems().FirstOrDefault();

            // With no stored user the email box keeps its current text, which still decides the
            // focus below.
            if (user != null)
            {
                txbEmail.Text   = user.Email;                
            }

            if (!string.IsNullOrEmpty(txbEmail.Text))
            {
                txbSenha.Focus();
            }
            else
            {
                txbEmail.Focus();
            }

            base.OnAppearing();
        }


    }
}
