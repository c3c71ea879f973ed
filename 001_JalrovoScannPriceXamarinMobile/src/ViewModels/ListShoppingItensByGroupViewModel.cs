/*
 * Backs the page for one sector of a shopping list: it loads the sector's products, flags those
 * already on the list and lets the page remove items. Loading starts from the constructor on the
 * main thread. LoadItensAsync keeps the sector in _listSector, which Refresh later reuses. After
 * publishing ProductLists, it sends a sector-visit statistic with the user's age, sex and the
 * stored QR code name. RemoveItem deletes one product from the list and then posts a shared-list
 * change notice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListSectors;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ProductList;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class ListShoppingItensByGroupViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The list whose products are shown; RemoveItem takes its own list parameter, which hides
        /// this field inside that method.
        /// </summary>
        private readonly Model.ListShopping _listShopping;
        private IProductListApi _productListApi;
        private ObservableCollection<ProductList> _productLists;
        private IListShoppingApi _listShoppingApi;
        private IMessageService _messageServices;
        private IEnumerable<ProductList> _productListBySector;
        private IEnumerable<ListShoppingProduct> _rawList;
        /// <summary>
        /// Set by LoadItensAsync and read by Refresh, so Refresh needs a load to have started
        /// first.
        /// </summary>
        private ListSector _listSector;
        private IToastNotificator _notificator;
        private StatListShopping _statProductSector;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ProductList> ProductLists
        {
            get => _productLists;
            set
            {
                _productLists = value;
                OnPropertyChanged();
            }
        }

        public ListShoppingItensByGroupViewModel(ListSector listSector, Model.ListShopping listShopping)
        {
            _listShopping = listShopping;
            _productListApi = DependencyService.Get<IProductListApi>();
            _listShoppingApi = DependencyService.Get<IListShoppingApi>();
            _messageServices = DependencyService.Get<IMessageService>();
            _notificator = DependencyService.Get<IToastNotificator>();
            
            // Loading is queued on the main thread, where it updates the bindings and toasts, and
            // not awaited, so ProductLists is null until it completes and failures only surface as
            // a toast.
            Device.BeginInvokeOnMainThread(async () => await LoadItensAsync(listSector));
        }

        /// <summary>
        /// async void, so callers cannot await it; every exception is caught and shown as a toast.
        /// </summary>
        public async void RemoveItem(ProductList productList, Model.ListShopping _listShopping)
        {
            try
            {
                // With no stored user the delete is skipped and First() below then throws, so the
                // caller sees only the error toast.
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
                    var response = await _listShoppingApi.DeleteCartProduct(App.CurrentConfiguration.WebApiAddress, user.IDClient, productList.IDProductList, _listShopping.IDListShopping);
                    if (response)
                    {
                        // Only a confirmed delete clears IsAdded; on false the flag stays set and
                        // the change notice below is still sent.
                        productList.IsAdded = false;
                    }
                    else
                    {
                        await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3), null);
                    }
                }

                //Reload the list by request to update the hist list ina all devices
                await _listShoppingApi.PostChangeSharedlist(App.CurrentConfiguration.WebApiAddress, App.DatabaseUser.GetItems().First().IDClient);
            }
            catch (Exception)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3), null);
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private async Task LoadItensAsync(ListSector listSector)
        {
            try
            {
                _listSector = listSector;
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
                    _productListBySector = await _productListApi.GetProductLists(App.CurrentConfiguration.WebApiAddress, listSector.IDSector);
                    _rawList = await _listShoppingApi.GetAllListShoppingProducts(App.CurrentConfiguration.WebApiAddress, user.IDClient, _listShopping.IDListShopping);

                    // The products are materialized once so the IsAdded flags set below live on
                    // the same objects that are sorted and published.
                    var productsResponse = _productListBySector as ProductList[] ?? _productListBySector.ToArray();
                    foreach (var product in productsResponse.Where(x => _rawList.Select(y => y.IDProductList).Contains(x.IDProductList)).ToList())
                    {
                        product.IsAdded = true;
                    }
                    var orderedResponse = productsResponse.OrderBy(x => x.Description);
                    ProductLists = new ObservableCollection<ProductList>(orderedResponse);

                    //Generate age
                    var age = user.BirthDate.Year - DateTime.Now.Year;
                    // The subtraction is birth year minus current year, so a birth year 30 years
                    // back gives -30 and Math.Abs turns it into 30; month and day are ignored, so
                    // the value can exceed the exact age by one.
                    if (age < 0)
                    {
                        age = Math.Abs(age);
                    }

                    //Setting up and send group by sector response
                    _statProductSector = new StatListShopping()
                    {
                        IDUser = user.IDClient,
                        AgeUser = age,
                        Gender = user.Sex,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameSector = listSector.Sector
                    };
                    // A "Qrcode" key that was never stored counts as an empty code.
                    var qrCodeName = App.StoredQrcode;
                    if (string.IsNullOrEmpty(qrCodeName))
                    {
                        // Empty or missing QR code names are replaced, so the statistic call
                        // always gets a non-empty name.
                        qrCodeName = "NoQRCode";
                    }
                    // The statistic is sent after ProductLists is published, so a failure here
                    // still shows the error toast even though the products are already on screen.
                    await _productListApi.SendProductSectorStatistic(App.CurrentConfiguration.WebApiAddress, qrCodeName, _statProductSector);
                }
            }
            catch (Exception)
            {
                // Errors from the product, list or statistic calls all land here; ProductLists
                // keeps its previous value if the product or list call failed.
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3), null);
            }
        }

        /// <summary>
        /// Unlike LoadItensAsync this has no try/catch, and the result is not re-sorted by
        /// description. With no stored user nothing is reloaded.
        /// </summary>
        public async void Refresh()
        {
            var user = App.DatabaseUser.GetItems().FirstOrDefault();
            if (user == null)
                return;
            // Uses the sector saved by LoadItensAsync; no statistic is sent on refresh.
            _productListBySector = await _productListApi.GetProductLists(App.CurrentConfiguration.WebApiAddress, _listSector.IDSector);
            _rawList = await _listShoppingApi.GetAllListShoppingProducts(App.CurrentConfiguration.WebApiAddress, user.IDClient, _listShopping.IDListShopping);
            var productsResponse = _productListBySector as ProductList[] ?? _productListBySector.ToArray();
            foreach (var product in productsResponse.Where(x => _rawList.Select(y => y.IDProductList).Contains(x.IDProductList)).ToList())
            {
                // Flags are only set to true here, never cleared.
                product.IsAdded = true;
            }
            // Replacing the collection raises PropertyChanged so bound lists rebind to the new
            // items, kept in the order the API returned them.
            ProductLists = new ObservableCollection<ProductList>(productsResponse);
        }
    }
}
