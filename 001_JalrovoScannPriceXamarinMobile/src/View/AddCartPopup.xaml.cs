/*
 * Shows a popup page whose behaviour is handled by a view model built from the cart API, product
 * id, catalog price, name, optional saving and toast notifier.
 */
using Rg.Plugins.Popup.Pages;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms.Xaml;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Cart;
using Plugin.Toasts;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class AddCartPopup : PopupPage
    {
        public AddCartPopup(ICartApi cartApi, int idProduct, decimal priceCatalog, string productName, decimal? saveAmount, IToastNotificator notificator)
        {
            InitializeComponent ();
            // Assigned after InitializeComponent, so the bindings loaded from the XAML resolve
            // against this view model.
            BindingContext = new AddCartPopupViewModel(cartApi, idProduct, priceCatalog, productName, saveAmount, notificator);
        }
    }
}
