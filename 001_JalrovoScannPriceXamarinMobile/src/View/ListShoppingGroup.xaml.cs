/*
 * Code-behind for a page that shows a shopping list grouped by sector. Its view model, built in
 * the constructor, is reloaded each time the page appears. Tapping a sector pushes a page of that
 * sector's items for the same list. Tapping a product passes the event to the view model's
 * SelectItem.
 */
using System;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListShoppingGroup : BaseLayout
    {
        private readonly Model.ListShopping _listShopping;
        private ListShoppingGroupViewModel _vm;

        public ListShoppingGroup(Model.ListShopping listShopping)
        {
            _listShopping = listShopping;
            InitializeComponent();
            Title = AppResources.category_listgrouped;

            _vm = new ListShoppingGroupViewModel(this, _listShopping);
            BindingContext = _vm;
        }

        protected override async void OnAppearing()
        {
            // The swipe gesture is turned off only when the main page is a MasterDetailPage.
            if (Xamarin.Forms.Application.Current.MainPage is Xamarin.Forms.MasterDetailPage)
            {
                (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
            }      

            // The search bar is hidden before each reload.
            _vm.IsVisibleSearchBar = false;
            await _vm.LoadAsync();

            base.OnAppearing();
        }

        void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            var tappedProductGroup = e.Item as ListSector;

            if (tappedProductGroup == null)
            {
                return;
            }

            Navigation.PushAsync(new ListShoppingItensByGroup(tappedProductGroup, _listShopping));
            // Clearing the selection lets the same sector be tapped again after navigating back.
            ListSectorListView.SelectedItem = null;
        }

        void OnItemSelectedProduct(object sender, ItemTappedEventArgs e)
        {
            // A new view model with an empty ListSector is made for each tap.
            var vm = new ListShoppingItensByGroupViewModel(new ListSector(), _listShopping);
            _vm.SelectItem(sender, e, _listShopping, vm);
        }

        public SearchBar SearchBarListShopping
        {
            get
            {
                return searchBarListShopping;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // An exception from the base handler returns true, so the back press counts as
            // handled.
            try{
                return base.OnBackButtonPressed();
            } catch (Exception) {
                return true;
            }
        }
    }
}
