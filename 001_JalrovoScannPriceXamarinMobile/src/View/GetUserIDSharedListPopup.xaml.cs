/*
 * Shows a popup page for one shopping list, with its view bound to a view model built from that
 * list.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Converts;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetUserIDSharedListPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public GetUserIDSharedListPopup(Model.ListShopping listShopping)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the bindings declared in XAML exist and resolve
            // against this view model.
            this.BindingContext = new GetUserIDSharedListViewModel(listShopping);
        }
    }
}
