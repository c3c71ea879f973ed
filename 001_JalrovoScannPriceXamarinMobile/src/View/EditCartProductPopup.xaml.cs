/*
 * Popup page that shows a cart product's description and hands editing to a popup view model,
 * which it builds from the product, the cart view model and the toast notificator and sets as the
 * binding source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class EditCartProductPopup : PopupPage
	{
		readonly CartProduct _cartProduct;
		private IToastNotificator _notificator;
        CartViewModel _vm;
        readonly EditCartProductPopupViewModel _vmPopupViewModel;

        public EditCartProductPopup (CartProduct cartProduct, CartViewModel vm, IToastNotificator notificator)
		{
            // Must run first, because it creates lblProductDescription, which is set below.
            InitializeComponent ();

			_cartProduct = cartProduct;
			_vm = vm;
			_notificator = notificator;
			lblProductDescription.Text = _cartProduct.Product;

            _vmPopupViewModel = new EditCartProductPopupViewModel (cartProduct, _vm, _notificator);

            // The XAML bindings resolve against the popup view model, not the cart view model.
            BindingContext = _vmPopupViewModel;
		}
	}
}
