/*
 * Sets up the settings page: it fills the Wi-Fi encryption picker, binds the page to a new
 * PropertiesViewModel, and re-enables the side-menu swipe each time the page is shown.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class PropertiesPage : ContentPage
    {
        public PropertiesPage()
        {
            InitializeComponent();

            Title = AppResources.configs;

            // Picker indexes follow the order in which these four options are added.
            criptyWifi.Items.Add("Unencrypted");
            criptyWifi.Items.Add("WPA");
            criptyWifi.Items.Add("WPA2");
            criptyWifi.Items.Add("PSK");

            BindingContext = new PropertiesViewModel();
        }

        protected override void OnAppearing()
        {
            // The swipe gesture is enabled only when the app's root page is a MasterDetailPage;
            // other root pages are left unchanged.
            if (App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
            }
            base.OnAppearing();
        }
    }
}
