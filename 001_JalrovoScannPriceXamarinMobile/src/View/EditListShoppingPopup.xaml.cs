/*
 * Shows a popup for editing one shopping-list entry, passing the entry and the owning list view
 * model to a popup view model that the button tells to save.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Jalrovo.ScannPriceXamarin.Model;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class EditListShoppingPopup : PopupPage
    {
        readonly EditListShoppingPopupViewModel _vmPopupViewModel;

        public EditListShoppingPopup(ListShoppingProduct productList, ListShoppingViewModel vm)
        {
            InitializeComponent();
            lblProductDescription.Text = productList.Product;
            _vmPopupViewModel = new EditListShoppingPopupViewModel(vm, productList);
            BindingContext = _vmPopupViewModel;
        }
        
        private void Button_OnClicked(object sender, EventArgs e)
        {
            // Saving is left to the view model, and this handler does not close the popup.
            _vmPopupViewModel.Save();
        }
    }
}
