/*
 * Shows the cart through a CartViewModel that serves as the page's binding context. On appearing,
 * the page enables the master-detail swipe gesture, awaits a server-error check, then loads the
 * cart. Tapping an item opens an edit popup that shares the same view model and toast notificator.
 * Back hides all toasts and shows the main page.
 */
using System;
using Plugin.Toasts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using Rg.Plugins.Popup.Services;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cart : BaseLayout
    {
        readonly CartViewModel _vm;
        IToastNotificator _notificator;

        public Cart()
        {
            InitializeComponent();
            Title = AppResources.cart_title_cartpage;

            _vm = new CartViewModel();

            _notificator = DependencyService.Get<IToastNotificator>();
            BindingContext = _vm;
        }

        protected override async void OnAppearing()
        {
            if(App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
            }

            ServerError se = new ServerError();
            // The error check is awaited first, so the cart loads only after it completes.
            await se.CallPageError(this);

            await _vm.LoadAsync();
        }

        void CartList_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var selectedCartItem = e.Item as CartProduct;

            if (selectedCartItem == null)
                return;

            // Passing this page's view model lets popup edits act on the list shown here.
            PopupNavigation.PushAsync(new EditCartProductPopup(selectedCartItem, _vm, _notificator));
            // Clearing the selection removes the highlight from the tapped row.
            CartList.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            _notificator.HideAll();
            App.Current.ShowMainPage();
            // Returning true stops the default back navigation, since ShowMainPage has already
            // handled it.
            return true;
        }
    }
}
