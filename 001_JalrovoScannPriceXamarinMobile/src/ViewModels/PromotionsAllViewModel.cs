/*
 * Drives a promotions page that shows an advert carousel above a catalog price list for one group,
 * with a search bar that switches to a filtered list. LoadAsync fetches the adverts and the
 * group's prices from the web API services on a pool thread. It sends an advert statistic, then
 * exposes the prices grouped by sector with the "OFERTAS DO DIA" group moved first.
 * HeaderSelected, the Filter setter and FilterPromotionsAsync all read CatalogPrices, so they
 * depend on LoadAsync having finished. VerifySSIDValidation stores login and QR code state in
 * Application.Current.Properties and may create the beacon page that LoadAsync initializes at its
 * end. VerifyExitApp implements press-twice-to-exit with a shared timestamp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Helper;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.AdOffer;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    /// <summary>
    /// Holds the PromotionsAll page it was built for and reaches its search bar and carousel
    /// directly, so each instance serves exactly one page.
    /// </summary>
    public class PromotionsAllViewModel : INotifyPropertyChanged
    {
        private AdBeaconPage _adBeaconPage;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Static, so every instance shares one back-press timestamp. It starts at type
        /// initialization, so a first press within 3000 ms of that moment already counts as the
        /// second press.
        /// </summary>
        private static DateTime lastPressTime = System.DateTime.Now;
        private IToastNotificator _notificator;
        private string _adOfferUrl;
        private ObservableCollection<string> _catalogPriceGroup;
        private IAdOfferApi _adOfferApi;
        private ICatalogPriceApi _catalogPriceApi;
        private IUserApi _userApi;
        private string _group;
        public readonly IMessageService _messageServices;
        public readonly INavigationService _navigation;

        private bool _canShowListView;
        private bool _isBusy;
        private StatAdvertising _statAdvertisingOffer;
        private bool _canShowEmptyListPromotionsPhrase;
        /// <summary>
        /// Like most setters here, it returns early on an equal value so bindings are not notified
        /// when nothing changed.
        /// </summary>
        public bool CanShowCarouselAdOffer
        {
            get { return _canShowCarouselAdOffer; }
            set
            {
                if (value == _canShowCarouselAdOffer) return;
                _canShowCarouselAdOffer = value;
                OnPropertyChanged();
            }
        }

        private StatCatalogPrice _statCatalogPrice;
        private ObservableCollection<CatalogPrice> _catalogPricesFiltered;
        private ObservableCollection<Grouping<string, CatalogPrice>> _catalogPricesGrouped;
        private string _filter;
        private bool _canShowFilterListView;
        private bool _isVisibleSearchBar;
        private PromotionsAll _promotionsAllPage;
        private IKeyboardInteractions _hidingKeyboard;
        private ICollection<AdFooter> _adFooters;
        private ObservableCollection<AdOffer> _offersList;
        private bool _canShowCarouselAdOffer;

        public bool IsVisibleSearchBar
        {
            get { return _isVisibleSearchBar; }
            set
            {
                if (value == _isVisibleSearchBar) return;
                _isVisibleSearchBar = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged. Instead each new value starts
        /// FilterPromotionsAsync on a pool thread without awaiting it, so the setter returns before
        /// the filtered list is rebuilt.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set
            {
                if (value == _filter) return;
                _filter = value;

                Task.Run(() => FilterPromotionsAsync());
            }
        }

        /// <summary>
        /// No equality guard: FilterPromotionsAsync assigns a new collection on every run, and each
        /// assignment notifies the view.
        /// </summary>
        public ObservableCollection<CatalogPrice> CatalogPricesFiltered
        {
            get { return _catalogPricesFiltered; }
            set
            {
                _catalogPricesFiltered = value;
                OnPropertyChanged();
            }
        }

        public ICollection<AdFooter> AdFooters
        {
            get { return _adFooters; }
            set
            {
                if (Equals(value, _adFooters)) return;
                _adFooters = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<string> CatalogPriceGroup
        {
            get { return _catalogPriceGroup; }
            set
            {
                _catalogPriceGroup = value;
                OnPropertyChanged();
            }
        }

        public string AdOfferUrl
        {
            get { return _adOfferUrl; }
            set
            {
                _adOfferUrl = value;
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
        public bool CanShowFilterListView
        {
            get { return _canShowFilterListView; }
            set
            {
                if (value == _canShowFilterListView) return;
                _canShowFilterListView = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public bool CanShowEmptyListPromotionsPhrase
        {
            get { return _canShowEmptyListPromotionsPhrase; }
            set
            {
                if (value == _canShowEmptyListPromotionsPhrase) return;
                _canShowEmptyListPromotionsPhrase = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read builds a new Command bound to HeaderSelected.
        /// </summary>
        public ICommand HeaderSelectedCommand
        {
            get
            {
                return new Command(HeaderSelected);
            }
        }

        /// <summary>
        /// Collapses or expands one sector section in place. A group that holds items is cleared.
        /// An empty group is refilled with the CatalogPrices items of the same CatalogSetor,
        /// ordered by ProductName. For example, a section with 3 items is emptied on the first tap
        /// and gets the same 3 back on the next. Any exception, such as obj not being a Grouping,
        /// is swallowed.
        /// </summary>
        private void HeaderSelected(object obj)
        {
            try
            {
                var list = (Grouping<string, CatalogPrice>) obj;
                CatalogPricesGrouped.FirstOrDefault(x => x.Key == list.Key);

                if (list.Count > 0)
                {
                    list.Clear();
                }
                else
                {
                    foreach (CatalogPrice item in CatalogPrices
                        .OrderBy(catalog => catalog.ProductName)
                        .GroupBy(catalog => catalog.CatalogSetor)
                        .Where(catalogGroup => catalogGroup.Key == list.Key)
                        .Select(catalogGroup => new Grouping<string, CatalogPrice>(catalogGroup.Key, catalogGroup))
                        .FirstOrDefault())
                    {
                        list.Add(item);
                    }
                }
            }
            catch (Exception erro)
            {
            }
        }

        private ICommand NextAdOfferCommand
        {
            get
            {
                return new Command(NextAdOffer);
            }
        }

        /// <summary>
        /// Looks the carousel up by its XAML name on every call and moves Position forward by one.
        /// </summary>
        private void NextAdOffer(object obj)
        {
            var carouselZoo = _promotionsAllPage.FindByName<CarouselView>("CarouselZoos");

            carouselZoo.Position = carouselZoo.Position + 1;
        }

        private ICommand PreviousAdOfferCommand
        {
            get
            {
                return new Command(PreviousAdOffer);
            }
        }
        /// <summary>
        /// Mirror of NextAdOffer: moves the same named carousel back by one.
        /// </summary>
        private void PreviousAdOffer(object obj)
        {
            var carouselZoo = _promotionsAllPage.FindByName<CarouselView>("CarouselZoos");
            carouselZoo.Position = carouselZoo.Position - 1;
        }



        public ICommand RequestSearchCommand
        {
            get { return new Command(RequestSearch); }
        }

        /// <summary>
        /// Toggles the search bar. Opening it focuses the bar. Closing it empties Filter, which
        /// also starts FilterPromotionsAsync, and switches back to the grouped list immediately
        /// instead of waiting for that background run.
        /// </summary>
        private void RequestSearch(object obj)
        {
            try
            {
                IsBusy = true;
                IsVisibleSearchBar = !IsVisibleSearchBar;

                if (!IsVisibleSearchBar)
                {
                    Filter = string.Empty;

                    CanShowListView = true;
                    CanShowFilterListView = false;
                    // The second OnPlatform argument is the Android action, so the keyboard is
                    // hidden explicitly only on Android.
                    Device.OnPlatform(null, () => _hidingKeyboard.HideKeyboard(), null);
                    _promotionsAllPage.SearchBarPromotions.Unfocus();
                }
                else
                {
                    _promotionsAllPage.SearchBarPromotions.Focus();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICommand FilterPromotionsCommand
        {
            get { return new Command(async () => await FilterPromotionsAsync()); }
        }

        /// <summary>
        /// Rebuilds CatalogPricesFiltered from CatalogPrices with a case-insensitive "contains"
        /// match on ProductName. An empty filter (also the one closing the search bar sets)
        /// closes the bar and returns to the grouped list. Any other state shows the filtered list.
        /// </summary>
        private async Task FilterPromotionsAsync()
        {
            await Task.Run(() =>
            {
                // Runs on a pool thread, so this and the other property assignments in the task
                // raise PropertyChanged off the main thread.
                IsBusy = true;

                if (string.IsNullOrEmpty(Filter))
                {
                    CanShowListView = true;
                    CanShowFilterListView = false;

                    // This runs on a pool thread: the keyboard and the search bar are touched on
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Device.OnPlatform(null, () => _hidingKeyboard.HideKeyboard(), null);
                        _promotionsAllPage.SearchBarPromotions.Unfocus();
                    });
                    // Clearing the search text in the bar therefore closes the bar as well, not
                    // only the close request from RequestSearch.
                    IsVisibleSearchBar = false;
                }
                else
                {
                    CanShowListView = false;
                    CanShowFilterListView = true;
                }

                // Runs even when the search bar was just closed, so the filtered list is rebuilt
                // every time. A filter never typed matches every name; CatalogPrices must already
                // be loaded by LoadAsync, otherwise this throws inside the task.
                CatalogPricesFiltered = new ObservableCollection<CatalogPrice>(
                    CatalogPrices.Where(x => x.ProductName.ToLower().Contains((Filter ?? string.Empty).ToLower())));

                IsBusy = false;
            });
        }

        private void UnfocusedComponents()
        {
        }

        public ObservableCollection<AdOffer> OffersList
        {
            get { return _offersList; }
            set
            {
                if (Equals(value, _offersList)) return;
                _offersList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns at once when a QR code other than "NoQRCode" is already stored. An empty string
        /// also passes that test, so after a lookup that found no code, later calls return at once.
        /// Otherwise it asks the user API for the QR code tied to the current Wi-Fi SSID and
        /// records the result as login state. Any failure shows a 3-second error toast.
        /// </summary>
        public async Task VerifySSIDValidation()
        {
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("Qrcode") && Xamarin.Forms.Application.Current.Properties["Qrcode"].ToString() != "NoQRCode") return;

            try
            {

                IsBusy = true;

                var currentSSID = App.CurrentSSID;

                var qrcode = await _userApi.GetQRCodeBySSID(App.CurrentConfiguration.WebApiAddress, currentSSID);

                if (!string.IsNullOrEmpty(qrcode))
                {
                    // A code was found: the user counts as logged in and away from home, and
                    // Bluetooth is switched on through the beacon manager.
                    Xamarin.Forms.Application.Current.Properties["Qrcode"] = qrcode;
                    Xamarin.Forms.Application.Current.Properties["IsLoggedIn"] = true;
                    Xamarin.Forms.Application.Current.Properties["AtHome"] = false;

                    var bluetoothEnableByScannPrice = DependencyService.Get<IBeaconManager>().EnableBluetooth();

                    // Only created on this path. LoadAsync calls Init on it after its own work, so
                    // this method must finish before LoadAsync reaches that point for the beacon
                    // page to start.
                    _adBeaconPage = new AdBeaconPage();

                    Application.Current.Properties["BluetoothEnableByScannPrice"] = bluetoothEnableByScannPrice;
                }
                else
                {
                    // No code for this SSID: the user is treated as logged in at home, and an
                    // empty code is stored.
                    Xamarin.Forms.Application.Current.Properties["IsLoggedIn"] = true;
                    Xamarin.Forms.Application.Current.Properties["AtHome"] = true;
                    Xamarin.Forms.Application.Current.Properties["Qrcode"] = string.Empty;
                }
            }

            catch (Exception erro)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                              AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));

            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Subscribes to the page's search bar focus and resolves every service through
        /// DependencyService. The carousel starts visible and the list hidden until LoadAsync
        /// decides otherwise.
        /// </summary>
        public PromotionsAllViewModel(PromotionsAll promotionsAllPage, string group)
        {
            _group = group;
            _promotionsAllPage = promotionsAllPage;
            _promotionsAllPage.SearchBarPromotions.Focused += SearchBarPromotionsOnFocused;
            _messageServices = DependencyService.Get<IMessageService>();
            _navigation = DependencyService.Get<INavigationService>();
            _adOfferApi = DependencyService.Get<IAdOfferApi>();
            _catalogPriceApi = DependencyService.Get<ICatalogPriceApi>();
            _notificator = DependencyService.Get<IToastNotificator>();
            _hidingKeyboard = DependencyService.Get<IKeyboardInteractions>();
            _userApi = DependencyService.Get<IUserApi>();
            CanShowCarouselAdOffer = true;
            CanShowListView = false;
        }

        /// <summary>
        /// Does its work in one pool-thread task: adverts and their statistic first, then the
        /// catalog prices. The beacon page is initialized afterwards. Any exception ends the method
        /// silently, and finally always clears IsBusy.
        /// </summary>
        public async Task LoadAsync()
        {
            try
            {
                await Task.Run(async () =>
                {
                    IsBusy = true;

                    var offers = await _adOfferApi.GetAll(App.CurrentConfiguration.WebApiAddress);

                    // Reuses the array when the API already returned one, to avoid a second
                    // enumeration. A null result stays null and hides the carousel below.
                    var adOffers = offers as AdOffer[] ?? offers?.ToArray();

                    // The null check short-circuits before Any, because adOffers is null exactly
                    // when offers is null.
                    CanShowCarouselAdOffer = (offers != null) && adOffers.Any();

                    if (CanShowCarouselAdOffer)
                    {
                        OffersList = new ObservableCollection<AdOffer>(adOffers);

                        _promotionsAllPage.SetVisibilityArrows();

                        // The first stored user supplies the statistic's user id. Without a stored
                        // user the statistic is sent with id 0.
                        var user = App.DatabaseUser.GetItems().FirstOrDefault();

                        string qrcode;

                        if (user != null)
                        {
                            // NameAdvertising takes whatever AdOfferUrl holds at this moment.
                            _statAdvertisingOffer = new StatAdvertising()
                            {
                                IDUser = user.IDClient,
                                Date = DateTime.Now,
                                Hour = DateTime.Now,
                                NameAdvertising = AdOfferUrl
                            };
                        }
                        else
                        {
                            _statAdvertisingOffer = new StatAdvertising()
                            {
                                IDUser = 0,
                                Date = DateTime.Now,
                                Hour = DateTime.Now,
                                NameAdvertising = AdOfferUrl
                            };
                        }

                        // The "Qrcode" entry is normally written by VerifySSIDValidation; a
                        // missing or empty code is reported as "NoQRCode", the same placeholder
                        // VerifySSIDValidation looks for.
                        qrcode = App.StoredQrcode;

                        if (string.IsNullOrEmpty(qrcode))
                        {
                            qrcode = "NoQRCode";
                        }

                        await _adOfferApi.SendAdvertisingOfferStatistic(App.CurrentConfiguration.WebApiAddress, qrcode, _statAdvertisingOffer);
                    }
                    else OffersList = new ObservableCollection<AdOffer>();

                    // The list is shown before the catalog request, so the view displays it while
                    // the prices load.
                    CanShowListView = true;

                    var catalogPrices = new List<CatalogPrice>();
                    var catalogs = await _catalogPriceApi.GetCatalogPriceByGroup(App.CurrentConfiguration.WebApiAddress, _group);

                    // A null result from GetCatalogPriceByGroup makes AddRange throw. The outer
                    // catch then ends the method with no grouped lists assigned.
                    catalogPrices.AddRange(catalogs);

                    // Groups by CatalogSetor in key order, with each group sorted by ProductName.
                    // For example, sectors Padaria, Bebidas and OFERTAS DO DIA come out as
                    // Bebidas, OFERTAS DO DIA, Padaria. OrderPromotionByOffersDay below then turns
                    // that into OFERTAS DO DIA, Bebidas, Padaria.
                    var sorted = from catalog in catalogPrices.OrderBy(catalog => catalog.ProductName)
                                 group catalog by catalog.CatalogSetor
                        into catalogGroup
                                 orderby catalogGroup.Key
                                 select new Grouping<string, CatalogPrice>(catalogGroup.Key, catalogGroup.OrderBy(x => x.ProductName));

                    var sortedList = sorted.ToList();

                    // Put offers of CatalogPrice on first

                    if (sortedList.Any(x => x.Key.ToUpper() == "OFERTAS DO DIA"))
                    {
                        sortedList = OrderPromotionByOffersDay(sortedList);
                    }

                    CatalogPricesGrouped = new ObservableCollection<Grouping<string, CatalogPrice>>(sortedList);

                    // Built from the same sortedList as CatalogPricesGrouped, but as a separate
                    // collection.
                    CatalogPricesGroupedAux = new ObservableCollection<Grouping<string, CatalogPrice>>(sortedList);

                    CatalogPrices = catalogPrices;

                    // Clears the busy flag early only when prices arrived. The finally block
                    // clears it in every case.
                    if (CatalogPrices.Any()) IsBusy = false;
                });
                if (null != _adBeaconPage)
                {
                    await _adBeaconPage.Init();
                }
            }
            catch (Exception erro)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a new list in the original order except that any group whose upper-cased key is
        /// "OFERTAS DO DIA" is inserted at the front. If two keys match, the later one ends up
        /// first.
        /// </summary>
        private static List<Grouping<string, CatalogPrice>> OrderPromotionByOffersDay(List<Grouping<string, CatalogPrice>> sorted)
        {
            var sortedList = new List<Grouping<string, CatalogPrice>>();

            foreach (Grouping<string, CatalogPrice> grouping in sorted)
            {
                if (grouping.Key.ToUpper() == "OFERTAS DO DIA")
                {
                    sortedList.Insert(0, grouping);
                }
                else
                {
                    sortedList.Add(grouping);
                }
            }

            return sortedList;
        }

        public ObservableCollection<Grouping<string, CatalogPrice>> CatalogPricesGroupedAux { get; set; }

        /// <summary>
        /// Undoes focus on the search bar while it is hidden, so a stray focus does not bring the
        /// keyboard up. Focus while the bar is visible is left alone.
        /// </summary>
        private void SearchBarPromotionsOnFocused(object sender, FocusEventArgs focusEventArgs)
        {
            var searchBar = sender as SearchBar;

            if (searchBar == null) return;

            if (IsVisibleSearchBar == false)
            {
                searchBar.Unfocus();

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

        /// <summary>
        /// Plain auto property with no change notification. It stays null until LoadAsync
        /// completes, and the filter and header code read it as the unfiltered source.
        /// </summary>
        public List<CatalogPrice> CatalogPrices { get; set; }

        public ObservableCollection<Grouping<string, CatalogPrice>> CatalogPricesGrouped
        {
            get { return _catalogPricesGrouped; }
            set
            {
                if (Equals(value, _catalogPricesGrouped)) return;
                _catalogPricesGrouped = value;
                OnPropertyChanged();
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Returns true only when the press comes less than 3000 ms after the last recorded one.
        /// Otherwise it shows the exit hint, records the time and returns false. The time is
        /// recorded only on false. So presses at 0 s and 1.2 s give false then true, while presses
        /// at 0 s and 4 s give false both times.
        /// </summary>
        public bool VerifyExitApp()
        {
            var timeNow = DateTime.Now;

            if ((timeNow - lastPressTime).TotalMilliseconds  >=  doublePressInterval_ms)
            {
                App.ShowToast(ToastNotificationType.Info, AppResources.apptitle_message, AppResources.press_two_to_exit_promotionpage, 3);
                lastPressTime = timeNow;

                return false;
            }

            return true;
        }

       /// <summary>
       /// Interval for VerifyExitApp in milliseconds. It is per instance, while the timestamp it is
       /// compared against is static.
       /// </summary>
       private long doublePressInterval_ms = 3000;
    }
}
