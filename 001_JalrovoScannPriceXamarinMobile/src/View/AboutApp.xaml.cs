/*
 * About page that shows the app version from the platform IAppInfo service, sends the back button
 * to the main page and re-enables the drawer swipe when shown.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutApp : BaseLayout
    {
        public AboutApp()
        {
            InitializeComponent();
            BindingContext = new ContactMarketViewModel();
            Title = Resx.AppResources.app_about;
            var info = DependencyService.Get<IAppInfo>();

            var serverError = new ServerError();

            // Not awaited, so the constructor continues without waiting for CallPageError.
            Task.Run(async () => { await serverError.CallPageError(this); });

            string version = info.GetVersionNumber();

            lblVersionCode.Text = "Versão " + version;
        }

        protected override bool OnBackButtonPressed()
        {
            App.Current.ShowMainPage();
            // Returning true marks the back press as handled, so default back navigation does not
            // run.
            return true;
        }

        protected override void OnAppearing()
        {
            // Only changes a MasterDetailPage root.
            if (App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
            }
            base.OnAppearing();
        }
    }
}
