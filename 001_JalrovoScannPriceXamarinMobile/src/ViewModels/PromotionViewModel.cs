/*
 * Drives a promotions screen that shows ad offers in a carousel and catalog prices grouped by
 * sector, with a search box that filters by product name. LoadAsync does its work on a pool
 * thread. It first resolves a QR code from the current network SSID into
 * Application.Current.Properties, then loads and reports the offers, then fetches the sector names
 * and random prices for each sector. The bindable flags CanShowListView, CanShowFilterListView,
 * IsVisibleSearchBar and IsBusy are switched together by the search flow, so that either the
 * grouped list or the filtered list is shown. Group headers collapse or refill their own group in
 * place, and VerifyExitApp needs two back-presses within three seconds.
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
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.AdOffer;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    /// <summary>
    /// Bindable state for the Promotions page. Every service comes from DependencyService in the
    /// constructor, and the page passed in supplies the search bar, the carousel and navigation.
    /// </summary>
    public class PromotionViewModel : INotifyPropertyChanged
    {
        private readonly Promotions _promotionsPage;

        /// <summary>
        /// Set only by VerifySSIDValidation when the SSID resolves to a QR code. LoadAsync calls
        /// Init on it only when it is non-null.
        /// </summary>
        private AdBeaconPage _adBeaconPage;
        private IToastNotificator _notificator;

        /// <summary>
        /// Sent as NameAdvertising in the offer statistic. Within this class it is written only
        /// through its public setter.
        /// </summary>
        private string _adOfferUrl;
        
        /// <summary>
        /// Sector names exactly as GroupList returned them, in the order it returned them.
        /// </summary>
        private ObservableCollection<string> _catalogPriceGroup;
        public readonly IMessageService _messageServices;
        public readonly INavigationService _navigation;
        
    
        private IAdOfferApi _adOfferApi;
        private ICatalogPriceApi _catalogPriceApi;
        private IUserApi _userApi;

       
        private bool _canShowListView;

        private bool _isBusy;

        /// <summary>
        /// The last statistic that SendStatisticOffers built and sent.
        /// </summary>
        private Model.statisticmodel.StatAdvertising _statAdvertisingOffer;

        private bool _canShowEmptyListPromotionsPhrase;
        /// <summary>
        /// Starts true in the constructor. ShowOffers sets it false when no offers arrive.
        /// </summary>
        public bool CanShowCarouselAdOffer
        {
            get { return _canShowCarouselAdOffer; }
            set
            {
                // Unchanged values raise no PropertyChanged, so bindings are not refreshed for
                // nothing.
                if (value == _canShowCarouselAdOffer) return;
                _canShowCarouselAdOffer = value;
                OnPropertyChanged();
            }
        }

        private Model.statisticmodel.StatCatalogPrice _statCatalogPrice;

        public PromotionViewModel(Promotions promotionsPage)
        {
            _promotionsPage = promotionsPage;
            // The handler is attached before _hidingKeyboard is resolved below. A focus event can
            // only arrive after the constructor returns, so the field is set by then.
            _promotionsPage.SearchBarPromotions.Focused += SearchBarPromotionsOnFocused;
            _messageServices = DependencyService.Get<IMessageService>();
            _navigation = DependencyService.Get<INavigationService>();
            _adOfferApi = DependencyService.Get<IAdOfferApi>();
            _catalogPriceApi = DependencyService.Get<ICatalogPriceApi>();
            _notificator = DependencyService.Get<IToastNotificator>();
            _hidingKeyboard = DependencyService.Get<IKeyboardInteractions>();
            _userApi = DependencyService.Get<IUserApi>();
            // Initial state: the carousel is visible and the grouped list stays hidden until
            // AgroupOffersBySector finds at least one sector.
            CanShowCarouselAdOffer = true;
            CanShowListView = false;

        }
        /// <summary>
        /// The PromotionsAll page most recently pushed by SeeAllCommand.
        /// </summary>
        private PromotionsAll _promotionsAll;

        private ObservableCollection<Model.CatalogPrice> _catalogPricesFiltered;
        private ObservableCollection<Grouping<string, Model.CatalogPrice>> _catalogPricesGrouped;
        /// <summary>
        /// The flat price list. It is the source for filtering and for refilling collapsed groups,
        /// and it is assigned only after AgroupOffersBySector has fetched every sector.
        /// </summary>
        public List<Model.CatalogPrice> CatalogPrices { get; set; }
        public ICommand HeaderSelectedCommand
        {
            // A new Command is built on each read of the property.
            get { return new Command(HeaderSelected); }
        }

        private string _filter;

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

        private bool _canShowFilterListView;
        private bool _isVisibleSearchBar;
        /// <summary>
        /// The setter raises no PropertyChanged for Filter itself. The view sees the result through
        /// the flags and CatalogPricesFiltered that FilterPromotionsAsync sets.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set
            {
                if (value == _filter) return;
                _filter = value;
                // Filtering is started on the pool thread and not awaited, so the setter returns
                // at once.
                Task.Run(()=> FilterPromotionsAsync());
            }
        }

        /// <summary>
        /// Toggles one group in place. A group with items is cleared (collapsed), and an empty
        /// group is refilled from CatalogPrices with the items whose CatalogSetor equals its key,
        /// ordered by ProductName. For example, tapping "Bebidas" with 3 items empties it, and
        /// tapping again adds the same 3 items back, sorted. Because they are the same instances,
        /// the IsExpandButton flag that AgroupOffersBySector set on the last item is still there.
        /// </summary>
        private void HeaderSelected(Object obj)
        {
            try
            {

                // The command parameter must be the bound group. Any other type throws here and
                // ends in the catch below.
                Grouping<string, Model.CatalogPrice> list = (Grouping<string, Model.CatalogPrice>)obj;

                var itens = CatalogPricesGrouped.FirstOrDefault(x => (x.Key == list.Key));

                if (list.Count > 0)
                {
                    list.Clear();
                }
                else
                {
                    foreach (var item in CatalogPrices.OrderBy(catalog => catalog.ProductName)
                        .GroupBy(catalog => catalog.CatalogSetor)
                        .Where(catalogGroup => catalogGroup.Key == list.Key)
                        .Select(catalogGroup => new Grouping<string, Model.CatalogPrice>(catalogGroup.Key, catalogGroup)).FirstOrDefault())
                    {
                        list.Add(item);
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        public ObservableCollection<Model.CatalogPrice> CatalogPricesFiltered
        {
            get { return _catalogPricesFiltered; }
            set
            {
                _catalogPricesFiltered = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Opens the PromotionsAll page for the sector of the tapped price and keeps a reference to
        /// it in _promotionsAll.
        /// </summary>
        public async void SeeAllCommand(Object obj)
        {
            Model.CatalogPrice catalogClicked = (Model.CatalogPrice)obj;

            _promotionsAll = new PromotionsAll(catalogClicked.CatalogSetor);
            await _promotionsPage.Navigation.PushAsync(_promotionsAll);
        }

        private ICommand NextAdOfferCommand
        {
            get { return (new Command((NextAdOffer))); }
        }

        /// <summary>
        /// Moves the carousel named "CarouselZoos" one position forward. PreviousAdOffer below
        /// moves it back the same way.
        /// </summary>
        private void NextAdOffer(Object obj)
        {
            var carouselZoos = _promotionsPage.FindByName<CarouselView>("CarouselZoos");
            carouselZoos.Position++;
        }

        private ICommand PreviousAdOfferCommand
        {
            get { return (new Command((PreviousAdOffer))); }
        }

        private void PreviousAdOffer(Object obj)
        {
            var carouselZoos = _promotionsPage.FindByName<CarouselView>("CarouselZoos");
            carouselZoos.Position--;
        }

        public ICommand RequestSearchCommand
        {
            get { return new Command((RequestSearch)); }
        }

        /// <summary>
        /// Opens or closes the search bar. Closing it clears Filter, which also starts
        /// FilterPromotionsAsync on its empty-filter branch, shows the grouped list again and drops
        /// focus. Opening it focuses the bar.
        /// </summary>
        private void RequestSearch(Object obj)
        {
            try
            {
                IsBusy = true;
                IsVisibleSearchBar = !IsVisibleSearchBar;
                if (IsVisibleSearchBar == false)
                {
                    Filter = string.Empty;
                    CanShowListView = true;
                    CanShowFilterListView = false;
                    // Device.OnPlatform takes its actions in iOS, Android order, so the keyboard
                    // is hidden explicitly only on Android.
                    Device.OnPlatform(null,()=>_hidingKeyboard.HideKeyboard());
                    _promotionsPage.SearchBarPromotions.Unfocus();
                }
                else
                {
                   _promotionsPage.SearchBarPromotions.Focus();
                }
            }
            finally
            {
                // IsBusy is raised and cleared within this one synchronous call.
                IsBusy = false;
            }
        }

        public ICommand FilterPromotionsCommand => new Command(async () =>
        {
            await FilterPromotionsAsync();
        });

        /// <summary>
        /// An empty filter (also the one closing the search bar sets) closes the search and shows
        /// the grouped list again. Any other state shows the filtered list.
        /// </summary>
        private async Task FilterPromotionsAsync()
        {
            // Everything below runs on a pool thread, so the property setters raise
            // PropertyChanged from that thread too.
            await Task.Run(() =>
            {
                IsBusy = true;
                if (string.IsNullOrEmpty(Filter))
                {
                    CanShowListView = true;
                    CanShowFilterListView = false;
                    // This runs on a pool thread: the keyboard and the search bar are touched on
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Device.OnPlatform(null,()=>_hidingKeyboard.HideKeyboard());
                        _promotionsPage.SearchBarPromotions.Unfocus();
                    });
                    // Marks the bar as closed, so the next RequestSearch opens it again.
                    IsVisibleSearchBar = false;
                }
                else
                {
                    CanShowListView = false;
                    CanShowFilterListView = true;
                }

                // Matching is a case-insensitive substring test on the product name, so "ARROZ"
                // matches "Arroz tipo 1"; a filter never typed matches every name.
                CatalogPricesFiltered = new ObservableCollection<Model.CatalogPrice>(CatalogPrices.Where(x => x.ProductName.ToLower().Contains((Filter ?? string.Empty).ToLower())));
                IsBusy = false;
            });
        }

        private void UnfocusedComponents()
        {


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
        public string AdOfferUrl
        {
            get { return _adOfferUrl; }
            set
            {
                _adOfferUrl = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Length of the double-press window for VerifyExitApp, in milliseconds.
        /// </summary>
        long doublePressInterval_ms = 3000;
        /// <summary>
        /// Static, so the timing is shared by every instance. It starts long past, so the first
        /// back-press always shows the toast.
        /// </summary>
        static DateTime lastPressTime = DateTime.MinValue;

        /// <summary>
        /// Returns true only for a second press within the window. For example, a press at 0 s
        /// finds a huge interval, shows the toast, stores 0 s and returns false. A press at 1.2 s
        /// gives 1200 &lt; 3000 and returns true. A press at 4 s instead would show the toast again
        /// and return false. The true path does not update lastPressTime.
        /// </summary>
        public bool VerifyExitApp()
        {
            DateTime currentTime = DateTime.Now;
            TimeSpan intervalTime = (currentTime - lastPressTime);

            if (intervalTime.TotalMilliseconds >= doublePressInterval_ms)
            {
                App.ShowToast(ToastNotificationType.Info, AppResources.apptitle_message, AppResources.press_two_to_exit_promotionpage, 3);
                lastPressTime = currentTime;
                return false;
            }
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Unlike the guarded setters, this one raises PropertyChanged on every assignment.
        /// </summary>
        public ObservableCollection<string> CatalogPriceGroup
        {
            get { return _catalogPriceGroup; }
            set { _catalogPriceGroup = value; OnPropertyChanged(); }
        }

       

        public ICollection<Model.AdFooter> AdFooters
        {
            get { return _adFooters; }
            // Equals here compares references, so only a different collection instance is stored
            // and announced.
            set { if (Equals(value, _adFooters)) return;
                _adFooters = value; OnPropertyChanged(); }
        }

        private IKeyboardInteractions _hidingKeyboard;
        public bool CanShowListView
        {
            get
            {
              return _canShowListView;
            }
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set { _canShowListView = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        private ICollection<Model.AdFooter> _adFooters;
        private ObservableCollection<Model.AdOffer> _offersList;
        private bool _canShowCarouselAdOffer;

        /// <summary>
        /// Resolves the store QR code from the network SSID, unless Properties already holds a code
        /// other than "NoQRCode". A non-empty answer stores the code, marks the user logged in and
        /// not at home, asks the beacon manager to enable Bluetooth, records whether the app turned
        /// it on, and creates the beacon page. An empty answer marks the user at home and stores an
        /// empty string. Since "" differs from "NoQRCode", later calls return early.
        /// </summary>
        public async Task VerifySSIDValidation()
        {
            if (Application.Current.Properties.ContainsKey("Qrcode") && Application.Current.Properties["Qrcode"].ToString() != "NoQRCode")
            {
                return;
            }
            try
            {
                IsBusy = true;
                string _currentSSID = App.CurrentSSID;
                string qrCode = await _userApi.GetQRCodeBySSID(App.CurrentConfiguration.WebApiAddress, _currentSSID);
                if (!string.IsNullOrEmpty(qrCode))
                {
                    Application.Current.Properties["Qrcode"] = qrCode;
                    Application.Current.Properties["IsLoggedIn"] = true;
                    Application.Current.Properties["AtHome"] = false;
                    var beaconManager = DependencyService.Get<IBeaconManager>();
                    var enableByApp = beaconManager.EnableBluetooth();
                    _adBeaconPage = new AdBeaconPage();
                    Application.Current.Properties["BluetoothEnableByScannPrice"] = enableByApp;

                }
                else
                {
                    Application.Current.Properties["IsLoggedIn"] = true;
                    Application.Current.Properties["AtHome"] = true;
                    Application.Current.Properties["Qrcode"] = string.Empty;
                }
            }
            catch (Exception e)
            {
                // The exception is discarded. The user sees only the error toast, and the
                // Properties keep whatever was written before the failure.
                _ = e;
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
            finally
            {
                IsBusy = false;

            }
        }
        /// <summary>
        /// Loads the screen in a fixed order: SSID check, offers and their statistic, then the
        /// sector groups, all on one pool thread. The beacon page is initialised only after that
        /// work completes. Any exception ends up in the catch, and IsBusy is cleared either way.
        /// </summary>
        public async Task LoadAsync()
        {
            try
            {
                await Task.Run((async () =>
                {
                    IsBusy = true;

                    await VerifySSIDValidation();

                    var resultAdOffer = await _adOfferApi.GetAll(App.CurrentConfiguration.WebApiAddress);
                    // Materialised once, so that ShowOffers counts and copies the same items.
                    var offers = resultAdOffer as Model.AdOffer[] ?? resultAdOffer.ToArray();
                    await ShowOffers(resultAdOffer, offers);

                    await AgroupOffersBySector();
                }));
                // Beacon initialisation runs after the background work, and only when
                // VerifySSIDValidation created the page.
                if (_adBeaconPage != null)
                {
                    await _adBeaconPage.Init();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the sector names, then one random batch of prices per sector, one request after
        /// another. An empty sector list sets the empty-list phrase but still runs the rest,
        /// leaving empty collections and CanShowListView unchanged.
        /// </summary>
        private async Task AgroupOffersBySector()
        {
            var resultGroupList = await _catalogPriceApi.GroupList(App.CurrentConfiguration.WebApiAddress);
            if (!resultGroupList.Any())
            {
                CanShowEmptyListPromotionsPhrase = true;
                IsBusy = false;
            }
            var list = resultGroupList as string[] ?? resultGroupList.ToArray();
            CatalogPriceGroup = new ObservableCollection<string>(list);

            if (CatalogPriceGroup.Any())
                CanShowListView = true;

            var catalogPrices = new List<Model.CatalogPrice>();
            foreach (var key in list)
            {
                // One request per sector key. A slow sector delays all the ones after it.
                var result = await _catalogPriceApi.GetCatalogPriceByGroupRandom(App.CurrentConfiguration.WebApiAddress, key);
                catalogPrices.AddRange(result);
            }
            // GroupBy produces only non-empty groups, so LastOrDefault below always finds an item.
            var sorted = GroupByCatalog(catalogPrices);

            foreach (var item in sorted)
            {
                // Flags the last item of each group, the one after which the expand control is
                // placed.
                item.LastOrDefault().IsExpandButton = true;
            }

            // The day's-offers sector is matched case-insensitively through ToUpper, both here and
            // in OrderPromotionByOffersDay.
            if (sorted.Any(x => x.Key.ToUpper() == "OFERTAS DO DIA"))
            {
                sorted = OrderPromotionByOffersDay(sorted);
            }
            // Both collections hold the same Grouping instances. Clearing or refilling a group
            // through HeaderSelected shows in both.
            CatalogPricesGrouped = new ObservableCollection<Grouping<string, Model.CatalogPrice>>(sorted);
            CatalogPricesGroupedAux = new ObservableCollection<Grouping<string, Model.CatalogPrice>>(sorted);
            CatalogPrices = catalogPrices;
            // Clears IsBusy only when prices arrived. Otherwise the finally in LoadAsync clears
            // it.
            if (CatalogPrices.Any())
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Groups by CatalogSetor, with the groups in key order and the items in each group by
        /// ProductName. For example, prices "Uva/Frutas", "Arroz/Mercearia" and "Banana/Frutas"
        /// give Frutas [Banana, Uva], then Mercearia [Arroz].
        /// </summary>
        public List<Grouping<string, Model.CatalogPrice>> GroupByCatalog(List<Model.CatalogPrice> catalogPrices)
        {
            return
                     (from catalog in catalogPrices.OrderBy(catalog => catalog.ProductName)
                      group catalog by catalog.CatalogSetor
                          into catalogGroup
                          orderby catalogGroup.Key
                          select
                              new Grouping<string, Model.CatalogPrice>(catalogGroup.Key, catalogGroup.OrderBy(x => x.ProductName))).ToList();
        }
        /// <summary>
        /// Takes the sequence and its array copy. Offers fill the carousel, refresh the arrow
        /// visibility and send a view statistic. No offers hide the carousel and set an empty list.
        /// </summary>
        private async Task ShowOffers(IEnumerable<Model.AdOffer> offers, Model.AdOffer[] adOffers)
        {
            if ((offers != null) && (adOffers.Any()))
            {
                CanShowCarouselAdOffer = true;
                OffersList = new ObservableCollection<Model.AdOffer>(adOffers);

               // Runs after OffersList is assigned, so the page can set the arrows against the new
               // offers.
               _promotionsPage.SetVisibilityArrows();
                //stats
                await SendStatisticOffers();

            }
            else
            {
                CanShowCarouselAdOffer = false;
                OffersList = new ObservableCollection<Model.AdOffer>();

            }


        }
        /// <summary>
        /// Reports a view of the offers, attributed to the first locally stored user's IDClient, or
        /// to 0 when no user is stored. Date and Hour both carry the current time.
        /// </summary>
        private async Task SendStatisticOffers()
        {
            var user = App.DatabaseUser.GetItems().FirstOrDefault();
            if (user != null)
            {
                _statAdvertisingOffer = new Model.statisticmodel.StatAdvertising
                {
                    IDUser = user.IDClient,
                    Date = DateTime.Now,
                    Hour = DateTime.Now,
                    NameAdvertising = AdOfferUrl

                };
            }
            else
            {
                _statAdvertisingOffer = new Model.statisticmodel.StatAdvertising
                {
                    IDUser = 0,
                    Date = DateTime.Now,
                    Hour = DateTime.Now,
                    NameAdvertising = AdOfferUrl
                };
            }

            string qrCode = App.StoredQrcode;
            // A null or empty stored code is reported as "NoQRCode", the same marker
            // VerifySSIDValidation treats as "not yet resolved".
            if (string.IsNullOrEmpty(qrCode))
            {
                qrCode = "NoQRCode";
            }
            await _adOfferApi.SendAdvertisingOfferStatistic(App.CurrentConfiguration.WebApiAddress, qrCode, _statAdvertisingOffer);
        }

        /// <summary>
        /// Moves the day's-offers group to the front and keeps the others in their order. For
        /// example, [Bebidas, Ofertas do dia, Frutas] becomes [Ofertas do dia, Bebidas, Frutas].
        /// With several matching groups, each is inserted at index 0, so the last one found comes
        /// first.
        /// </summary>
        public List<Grouping<string, Model.CatalogPrice>> OrderPromotionByOffersDay(List<Grouping<string, Model.CatalogPrice>> sorted)
        {
            var result = new List<Grouping<string, Model.CatalogPrice>>();
            foreach (var item in sorted)
            {
                if (item.Key.ToUpper() == "OFERTAS DO DIA")
                {
                    result.Insert(0, item);
                    continue;
                }

                result.Add(item);
            }

            return result;
        }

        public ObservableCollection<Model.AdOffer> OffersList
        {
            get { return _offersList; }
            // Equals here compares references, so only a new collection instance is stored and
            // announced.
            set { if (Equals(value, _offersList)) return;
                _offersList = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Holds the same group instances as CatalogPricesGrouped and raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<Grouping<string, Model.CatalogPrice>> CatalogPricesGroupedAux { get; set; }
        /// <summary>
        /// Keeps the keyboard away while the search bar is hidden. A focus arriving then is dropped
        /// at once, and HideKeyboard is called repeatedly on a pool thread. Focus arriving while
        /// the bar is open is left alone.
        /// </summary>
        private void SearchBarPromotionsOnFocused(object sender, FocusEventArgs focusEventArgs)
        {


            SearchBar searchBar = sender as SearchBar;
            if (searchBar == null) return;
            if (!IsVisibleSearchBar)
            {
                searchBar.Unfocus();
                Task.Run(() =>
                {

                    for (var i = 0; i < 1500; i++)
                    {
                        var x = Task.Delay(1000);
                        _hidingKeyboard.HideKeyboard();
                    }
                });
            }

        }

        public bool CanShowEmptyListPromotionsPhrase
        {
            get { return _canShowEmptyListPromotionsPhrase; }
            set
            {
                // Unchanged values raise no PropertyChanged, so setting it true twice notifies
                // only once.
                if (value == _canShowEmptyListPromotionsPhrase) return;
                _canShowEmptyListPromotionsPhrase = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Grouping<string, Model.CatalogPrice>> CatalogPricesGrouped
        {
            get { return _catalogPricesGrouped; }
            // Equals here compares references, so only a new collection instance triggers
            // PropertyChanged.
            set { if (Equals(value, _catalogPricesGrouped)) return;
                _catalogPricesGrouped = value; OnPropertyChanged(); }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


    }
}
