/*
 * Shows a page titled with the app title whose bindings resolve against a new
 * NoConnectionViewModel.
 */
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class NoConnectionPage : ContentPage
    {
        public NoConnectionPage()
        {
            InitializeComponent();

            Title = Constants.AppTitleMessage;

            BindingContext = new ViewModels.NoConnectionViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false lets Xamarin.Forms carry out its default back navigation, while
            // returning true would cancel it.
            return false;
        }

    }
}
