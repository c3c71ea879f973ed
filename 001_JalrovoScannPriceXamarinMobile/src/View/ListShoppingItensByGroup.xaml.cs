/*
 * Lists the products of one sector of a shopping list and lets a tap toggle each one: an item
 * already added is removed through the view model, otherwise a popup opens to add it, sharing the
 * same view model and list. The constructor builds and binds the view model, then fetches a toast
 * notificator that is cleared when going back.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListShoppingItensByGroup : BaseLayout
    {
        private readonly Model.ListShopping _listShopping;
        private ListShoppingItensByGroupViewModel _vm;
        private IToastNotificator _notificator = null;

        public ListShoppingItensByGroup(ListSector listSector, Model.ListShopping listShopping)
        {
            _listShopping = listShopping;
            InitializeComponent();
            Title = listSector.Sector;
            // On iOS the sector label is hidden, leaving the page title to show the same text.
            Device.OnPlatform(iOS: () => {
                lblGroupName.IsVisible = false;
            });
            lblGroupName.Text =  listSector.Sector;
            
            _vm = new ListShoppingItensByGroupViewModel(listSector, listShopping);
            BindingContext = _vm;
            
            _notificator = DependencyService.Get<IToastNotificator>();
        }

        public void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as ProductList;
            if (item == null)
            {
                return;
            }

            if (item.IsAdded)
            {
                _vm.RemoveItem(item, _listShopping);
            }
            else
            {
                PopupNavigation.PushAsync(new AddItensPopup(item, _vm, _listShopping));
            }

            // Clearing the selection removes the row highlight after the tap has been handled.
            ListSectorListView.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                _notificator.HideAll();
                return base.OnBackButtonPressed();
            }
            catch (Exception)
            {
                // If hiding the toasts throws, returning true consumes the back press, so the page
                // stays open.
                return true;
            }
        }

        protected override void OnAppearing()
        {
            // Turns off the master-detail swipe gesture while this page is shown.
            if (App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
            }
            base.OnAppearing();
        }
    }
}
