using System;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class LoginPage : ContentPage
    {
        private LoginViewModel _viewModel;

        public LoginPage(ILoginManager ilm)
        {
            InitializeComponent();
            this.Title = AppResources.be_welcome_loginpage;
            // The view model receives this page as well as the login manager.
            this._viewModel = new LoginViewModel(ilm,this);
            this.BindingContext = this._viewModel;
        }

        protected override async void OnAppearing()
        {
            // async void override: an exception thrown by VerifyAppVersion is not observed by a
            // caller. The check reruns every time the page appears.
            await this._viewModel.VerifyAppVersion();
        }
    }
}
