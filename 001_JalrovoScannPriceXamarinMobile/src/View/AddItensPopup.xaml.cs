/*
 * Popup page that shows a product's description over a view model built from that product and a
 * shopping list. Its button saves through the view model and then closes the popup.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using System;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class AddItensPopup : PopupPage
    {
        AddItensPopupViewModel _vm;
        ListShoppingItensByGroupViewModel _byGroupViewModel;
        public AddItensPopup(ProductList productList, ListShoppingItensByGroupViewModel vm, Model.ListShopping listShopping)
        {
            InitializeComponent();

            // The view model is also the binding context, so the bindings and Save share its
            // state.
            _vm = new AddItensPopupViewModel(productList, listShopping);
            BindingContext = _vm;
            lblProductDescription.Text = productList.Description;

            _byGroupViewModel = vm;
        }

        async void Button_OnClicked(object sender, EventArgs e)
        {
            _vm.Save();

            // The popup closes only after Save returns, so the save is started first.
            await PopupNavigation.PopAsync();
        }
    }
}
