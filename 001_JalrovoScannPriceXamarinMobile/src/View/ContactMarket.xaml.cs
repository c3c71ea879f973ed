/*
 * Shows a contact page bound to a new ContactMarketViewModel, turns the menu swipe gesture back on
 * when it appears, and sends the back button to the app's main page.
 */
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Plugin.Share;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class ContactMarket : BaseLayout
    {
        public ContactMarket()
        {
            InitializeComponent();

            this.BindingContext = new ContactMarketViewModel();
            Title = AppResources.contact;

        }


        protected override void OnAppearing()
        {

            // Only a MasterDetailPage root has the swipe gesture; any other root is left
            // unchanged.
            if (App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
            }

            base.OnAppearing();

        }

        protected override bool OnBackButtonPressed()
        {
            App.Current.ShowMainPage();
            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            return true;
        }

    }
}
