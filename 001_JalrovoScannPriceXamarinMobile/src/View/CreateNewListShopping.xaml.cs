/*
 * Code-behind for a popup page that binds itself to a new view model and puts keyboard focus on
 * the list-name entry each time it appears.
 */
namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    using Rg.Plugins.Popup.Pages;
    using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using Entry = Xamarin.Forms.Entry;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateNewListShopping : PopupPage
    {
        public CreateNewListShopping()
        {
            InitializeComponent();
            // Every page instance gets its own fresh view model, so no state carries over between
            // openings.
            BindingContext = new CreateNewListShoppingViewModel();
        }

        protected override void OnAppearing()
        {
            this.txbListName.Focus();
            base.OnAppearing();
        }

    }
}
