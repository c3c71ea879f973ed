/*
 * Drives a page that lists the products of every sector so the user can browse and search them
 * while building a given shopping list. LoadAsync fetches the sectors, then each sector's
 * products, marks those already on the list as added and sorts them by description into
 * ListShopping. A toggleable search bar feeds Filter, which rebuilds ListShoppingFiltered and
 * switches the page between the full and filtered lists through CanShowListView and
 * CanShowFilterListView. The constructor hooks the view's search bar focus so focus is dropped
 * while the bar is hidden, and tapped items are handed to a ListShoppingItensByGroup view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Helper;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListSectors;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ProductList;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Xamarin.Forms;
using ListShoppingGroup = Jalrovo.ScannPriceXamarin.Mobile.View.ListShoppingGroup;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class ListShoppingGroupViewModel : INotifyPropertyChanged
    {
        private IListSectorApi _listSectorApi;
        private ObservableCollection<ListSector> _listSectors;
        private IToastNotificator _notificator;
        private bool _isVisibleSearchBar;
        private string _filter;
        private bool _isBusy;
        private bool _canShowListView;
        private bool _canShowFilterListView;
        private IKeyboardInteractions _hidingKeyboard;
        private ListShoppingGroup _listshoppingGroup;
        private ObservableCollection<ProductList> _listShoppingFiltered;
        private IProductListApi _productListApi;
        private IEnumerable<ListShoppingProduct> _rawList;
        private IListShoppingApi _listShoppingApi;
        private readonly Model.ListShopping _listShopping;
        private ListShoppingItensByGroup _listShoppingItensGroup;
        private SearchBar _searchBar;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Filled by LoadAsync and replaced by a sorted copy at its end; as an auto-property it
        /// raises no PropertyChanged.
        /// </summary>
        public List<ProductList> ListShopping { get; set; }

        public bool IsVisibleSearchBar
        {
            get => _isVisibleSearchBar;
            set
            {
                if (value == _isVisibleSearchBar)
                    return;
                _isVisibleSearchBar = value;
                OnPropertyChanged();
            }
        }

        public string Filter
        {
            get => _filter;
            set
            {
                // Unlike the other setters this raises no PropertyChanged and re-runs the filter
                // instead; FilterListShoppingAsync contains no await, so the whole filter runs
                // synchronously inside the setter.
                if (value == _filter)
                    return;
                _filter = value;
                FilterListShoppingAsync();
            }
        }

        public bool IsBusy
        {
            get => _isBusy;

            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public bool CanShowListView
        {
            get { return _canShowListView; }
            set
            {
                _canShowListView = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ProductList> ListShoppingFiltered
        {
            get { return _listShoppingFiltered; }
            set
            {
                _listShoppingFiltered = value;
                OnPropertyChanged();
            }
        }

        public bool CanShowFilterListView
        {
            get { return _canShowFilterListView; }
            set
            {
                if (value == _canShowFilterListView)
                    return;
                _canShowFilterListView = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ListSector> ListSectors
        {
            get => _listSectors;
            set
            {
                _listSectors = value;
                OnPropertyChanged();
            }
        }

        #region Methods
        public async Task LoadAsync()
        {
            try
            {
                // Clearing first keeps a repeated load from appending every product a second time.
                ListShopping?.Clear();
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                // With no stored user nothing is fetched and the lists stay empty; the first
                // user's IDClient identifies whose list items are read.
                if (user != null)
                {
                    var response = await _listSectorApi.GetListSectors(App.CurrentConfiguration.WebApiAddress);
                    // The response is materialized once so the sort below and the per-sector loop
                    // do not enumerate it twice.
                    var listSectors = response as ListSector[] ?? response.ToArray();
                    var orderedResponse = listSectors.OrderBy(x => x.Sector);
                    ListSectors = new ObservableCollection<ListSector>(orderedResponse);
                    // Products are requested one awaited call per sector in the API's order, so
                    // load time grows with the number of sectors; the sorted copy above is only
                    // for ListSectors.
                    foreach (var sector in listSectors)
                    {
                        var productListBySector = await _productListApi.GetProductLists(App.CurrentConfiguration.WebApiAddress, sector.IDSector);
                        ListShopping.AddRange(productListBySector);
                    }

                    _rawList = await _listShoppingApi.GetAllListShoppingProducts(App.CurrentConfiguration.WebApiAddress, user.IDClient, _listShopping.IDListShopping);
                    // If the list holds IDs 4 and 9, only the ProductList entries with
                    // IDProductList 4 or 9 get IsAdded = true; the rest keep the IsAdded the API
                    // returned.
                    foreach (var product in ListShopping.Where(x => _rawList.Select(y => y.IDProductList).Contains(x.IDProductList)).ToList())
                    {
                        product.IsAdded = true;
                    }
                    ListShopping = ListShopping.OrderBy(x => x.Description).ToList();
                }
            }
            catch (Exception)
            {
                // Any failed sector, product or list call ends the load with a toast; products
                // added before the failure stay in ListShopping unsorted.
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3), null);
            }
        }

        public ListShoppingGroupViewModel(ListShoppingGroup listShoppingGroup, Model.ListShopping listShopping)
        {
            _listSectorApi = DependencyService.Get<IListSectorApi>();
            _notificator = DependencyService.Get<IToastNotificator>();
            _hidingKeyboard = DependencyService.Get<IKeyboardInteractions>();
            _productListApi = DependencyService.Get<IProductListApi>();
            _listShoppingApi = DependencyService.Get<IListShoppingApi>();

            IsBusy = true;
            _listshoppingGroup = listShoppingGroup;
            ListShopping = new List<ProductList>();
            // Subscribed in the constructor so a focus arriving while the bar is hidden is undone
            // by SearchBarListShoppingsOnFocused.
            _listshoppingGroup.SearchBarListShopping.Focused += SearchBarListShoppingsOnFocused;
            this._listShopping = listShopping;
            // The page starts on the full list with the filtered list hidden, since
            // _canShowFilterListView defaults to false.
            CanShowListView = true;
            IsBusy = true;

        }
        #endregion Methods

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        #region Commands
        public ICommand RequestSearchCommand => new Command(RequestSearch);
        private void RequestSearch(object obj)
        {
            try
            {
                IsBusy = true;
                IsVisibleSearchBar = !IsVisibleSearchBar;
                if (!IsVisibleSearchBar)
                {
                    // When the filter was not already empty, this runs FilterListShoppingAsync
                    // with the bar already hidden, which takes its else branch and shows the
                    // filtered list; the two lines after restore the full list, so they must stay
                    // after this assignment.
                    Filter = string.Empty;
                    CanShowListView = true;
                    CanShowFilterListView = false;
                    Device.OnPlatform(Android: () =>
                    {
                        _hidingKeyboard.HideKeyboard();
                    });
                    _listshoppingGroup.SearchBarListShopping.Unfocus();
                    return;
                }
                // The bar is made visible before focusing so SearchBarListShoppingsOnFocused sees
                // IsVisibleSearchBar true and keeps the focus.
                _listshoppingGroup.SearchBarListShopping.Focus();
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICommand FilterListShoppingCommand => new Command(async () => await FilterListShoppingAsync());
        #endregion


        #region Designs

        private async Task FilterListShoppingAsync()
        {
            IsBusy = true;
            // An empty filter while the bar is open goes back to the full list and closes the
            // keyboard; any other case, including a hidden bar, shows the filtered list.
            if (string.IsNullOrEmpty(Filter) && IsVisibleSearchBar)
            {
                CanShowListView = true;
                CanShowFilterListView = false;
                Device.OnPlatform(Android: () =>
                {
                    _hidingKeyboard.HideKeyboard();
                });
                _listshoppingGroup.SearchBarListShopping.Unfocus();
            }
            else
            {
                CanShowListView = false;
                CanShowFilterListView = true;

            }
            // Match is case and accent insensitive, e.g. "Cafe" finds "Café Torrado"; a filter
            // never typed matches every product. A null Description throws here.
            ListShoppingFiltered = new ObservableCollection<ProductList>(ListShopping.Where(x => x.Description.ToLower().RemoveDiacritics().Contains((Filter ?? string.Empty).ToLower().RemoveDiacritics())));
            IsBusy = false;
        }


        private void SearchBarListShoppingsOnFocused(object sender, FocusEventArgs focusEventArgs)
        {
            // Only a SearchBar sender is kept; it is stored so SelectItem can unfocus it later.
            _searchBar = sender as SearchBar;
            if (_searchBar == null)
                return;
            if (!IsVisibleSearchBar)
            {
                _searchBar.Unfocus();
                // Keyboard hiding runs on a background task so the focus handler returns at once.
                Task.Run(() =>
                {
                    for (int i = 0; i < 1500; i++)
                    {
                        Task.Delay(1000);
                        _hidingKeyboard.HideKeyboard();
                    }
                });
            }
        }

        public void SelectItem(object sender, ItemTappedEventArgs e, Model.ListShopping _listShopping, ListShoppingItensByGroupViewModel _vm)
        {
            _searchBar?.Unfocus();
            // A fresh ListShoppingItensByGroup is built with an empty ListSector and the list
            // passed in, only to reuse its OnItemSelected for the tapped item.
            _listShoppingItensGroup = new ListShoppingItensByGroup(new ListSector(), _listShopping);
            _listShoppingItensGroup.OnItemSelected(sender, e);
        }
        #endregion
    }
}
