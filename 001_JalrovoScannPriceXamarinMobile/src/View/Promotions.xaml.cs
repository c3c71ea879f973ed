/*
 * Runs the promotions screen: it binds a PromotionViewModel, opens a detail page for a tapped
 * catalog item, and drives the offers carousel arrows. Each time the page appears it checks for a
 * server error, loads the view model, and sends usage statistics to the web API. It then shows at
 * most one advertising popup, chosen in this order: an image URL from a notification, an
 * evaluation returned for the stored user, or the first popup the server lists. The application
 * property "CanShowPopup" is shared by these steps and is set to false once a popup is shown, so
 * later appearances show none while it stays false.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.AdPopup;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlFilePath("View\\Promotions.xaml")]
    public partial class Promotions : BaseLayout
    {
        IAdPopUpApi _adPopupApi;
        StatAdvertising _statAdvertisingPopup;
        ICatalogPriceApi _catalogPriceApi;
        PromotionViewModel _promotionvm;
        IUserApi _userApi;

        public Promotions()
        {
            InitializeComponent();
            Title = Resx.AppResources.product_offer;
            Icon = "ofertas_actionbar.png";
            // Swipe gestures for the master-detail menu are switched on only when the app's main
            // page is a MasterDetailPage; any other root page is left as it is.
            if (Application.Current.MainPage is MasterDetailPage)
            {
                ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = true;
            }
            _adPopupApi = DependencyService.Get<IAdPopUpApi>();
            _promotionvm = new PromotionViewModel(this);
            _userApi = DependencyService.Get<IUserApi>();
            BindingContext = _promotionvm;
            _catalogPriceApi = DependencyService.Get<ICatalogPriceApi>();
        }


        public void OnItemSelected(object sender, ItemTappedEventArgs args)
        {
            var selectedCatalog = args.Item as CatalogPrice;
            if (selectedCatalog == null)
                return;
            Navigation.PushAsync(new PromotionDetails(selectedCatalog));
            // Clearing the selection lets the same row be tapped again after returning from the
            // details page.
            list.SelectedItem = null;
        }

        protected override async void OnAppearing()
        {
            try
            {
                if (Application.Current.MainPage is MasterDetailPage)
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = true;
                }
                // The steps run in sequence, and each awaits the one before it; an exception at
                // any step skips the rest, and the finally block still calls base.OnAppearing.
                ServerError serverError = new ServerError();
                await serverError.CallPageError(this);
                await _promotionvm.LoadAsync();
                // Only the first locally stored user is used; with none, statistics are sent with
                // user ID 0.
                User user = App.DatabaseUser.GetItems().FirstOrDefault();
                // When a push ID is stored, a login statistic flagged as push is sent before the
                // popup logic runs, so ShowPopup can add a second, non-push login statistic.
                if (Application.Current.Properties.ContainsKey("idPush"))
                {
                    await sendStatisticLogin(user, true);
                }
                await ShowPopup(user);

                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                base.OnAppearing();
            }
        }

        private async Task ShowPopup(User user)
        {
            // The "CanShowPopup" value is unboxed straight to bool, so this key must hold a bool
            // whenever the method runs. If "popupImageURL" exists but holds null, the first branch
            // shows nothing, and the evaluation and server branches are still skipped.
            if (Application.Current.Properties.ContainsKey("popupImageURL") && (bool)Application.Current.Properties["CanShowPopup"])
            {
                await ShowPopupFromNotification();
            }
            else if ((bool)Application.Current.Properties["CanShowPopup"])
            {
                string popUpEvaluation = string.Empty;
                if (user != null)
                {
                    // The evaluation lookup needs a stored user; without one the string stays
                    // empty and the server popup is used instead.
                    popUpEvaluation = await _userApi.VerifyEvaluation(App.CurrentConfiguration.WebApiAddress, user.IDClient);
                }

                if (!string.IsNullOrEmpty(popUpEvaluation))
                {
                    await ShowPopUpFromEvaluation(popUpEvaluation);
                }
                else
                {
                    var popup = await ShowPopupFromDB();
                    // The statistic is sent even when the server returned no popup; in that case
                    // NameAdvertising is null.
                    await SendStatisticPopup(user, popup);
                }
            }
        }

        private static async Task ShowPopUpFromEvaluation(string popUpEvaluation)
        {
            await PopupNavigation.PushAsync(new AdPopupPage(popUpEvaluation)
            {
                WidthRequest = App.ScreenWidth * 0.8,
                HeightRequest = App.ScreenHeight * 0.8
            }, true);
            // Setting the flag after the push blocks further popups on later appearances.
            Application.Current.Properties["CanShowPopup"] = false;
        }

        private async Task<AdPopup> ShowPopupFromDB()
        {
            var popups = await _adPopupApi.GetAll(App.CurrentConfiguration.WebApiAddress);
            // The null-conditional covers a null list from the API; an empty list also leaves
            // popup null, so nothing is shown.
            AdPopup popup = popups?.FirstOrDefault();
            if (popup != null)
            {
                await PopupNavigation.PushAsync(new AdPopupPage(popup.ImagePath)
                {
                    WidthRequest = App.ScreenWidth * 0.8,
                    HeightRequest = App.ScreenHeight * 0.8
                }, true);
                Application.Current.Properties["CanShowPopup"] = false;
            }

            return popup;
        }

        private static async Task ShowPopupFromNotification()
        {
            if (Application.Current.Properties["popupImageURL"] != null)
            {
                await PopupNavigation.PushAsync(new AdPopupPage(Application.Current.Properties["popupImageURL"].ToString())
                {
                    WidthRequest = App.ScreenWidth * 0.8,
                    HeightRequest = App.ScreenHeight * 0.8
                }, true);
                Application.Current.Properties["CanShowPopup"] = false;
            }
        }

        private async Task SendStatisticPopup(User user, AdPopup popup)
        {
            if (user != null)
            {
                _statAdvertisingPopup = new StatAdvertising
                {
                    IDUser = user.IDClient,
                    Date = DateTime.Now,
                    Hour = DateTime.Now,
                    NameAdvertising = popup?.ImagePath
                };
            }
            else
            {
                _statAdvertisingPopup = new StatAdvertising {
                    IDUser = 0,
                    Date = DateTime.Now,
                    Hour = DateTime.Now,
                    NameAdvertising = popup?.ImagePath
                };
            }

            // As for the login statistic, a "Qrcode" key never stored counts as an empty code.
            var DbQrCode = App.StoredQrcode;
            if (string.IsNullOrEmpty(DbQrCode))
            {
                DbQrCode = "NoQRCode";
            }
            await _adPopupApi.SendAdvertisingPopupStatistic(App.CurrentConfiguration.WebApiAddress, DbQrCode, _statAdvertisingPopup);
            await sendStatisticLogin(user, false);
        }

        static async Task sendStatisticLogin(User user, bool isPush)
        {
            int age = 0;
            string gender = null;
            if (user != null)
            {
                // The age comes from calendar years alone, with the sign dropped: born 1990 and
                // now 2024 gives 1990 − 2024 = −34, which becomes 34. Month and day are ignored.
                age = user.BirthDate.Year - DateTime.Now.Year;
                if (age < 0)
                {
                    age = Math.Abs(age);
                }

                gender = user.Sex;
            }

            StatLogin statLogin = new StatLogin
            {
                IDUser = user?.IDClient ?? 0,
                Date = DateTime.Now,
                Hour = DateTime.Now,
                IDPush = null,
                AgeUser = age,
                Gender = gender
            };

            if (isPush)
            {
                // Only called with isPush true after OnAppearing has found the "idPush" key; the
                // stored value must parse as an int or Convert throws.
                statLogin.IDPush = Convert.ToInt32(Application.Current.Properties["idPush"].ToString());
            }            

            // A missing key or an empty stored code is sent as "NoQRCode", so the API always gets
            // a non-empty code.
            string qrcode = "";
            if (Application.Current.Properties.ContainsKey("Qrcode"))
            {
                qrcode = Application.Current.Properties["Qrcode"].ToString();
            }

            if (string.IsNullOrEmpty(qrcode))
            {
                qrcode = "NoQRCode";
            }
            await DependencyService.Get<IUserApi>()
                .SendLoginStatistic(App.CurrentConfiguration.WebApiAddress, qrcode, statLogin);
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // When the view model says the app should exit, the native helper ends the app and
                // false is returned. Otherwise the main page is shown and true is returned, which
                // consumes the back press.
                if (_promotionvm.VerifyExitApp() == true)
                {
                    DependencyService.Get<INavigationHelper>().KillApp();
                    return false;
                }
                else
                {
                    App.Current.ShowMainPage();
                    return true;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private async Task GetPermissions()
        {
            var platform = Device.RuntimePlatform;
            if (platform == Device.Android)
            {
                // The permission prompt runs only on Android, and only while the permissions table
                // has no rows; saving a row at the end keeps it from running again.
                var permissionsData = App.DataBaseConfigurationsPermissions.GetItems();
                if (!permissionsData.Any())
                {
                    var permissions = DependencyService.Get<IPermissionService>();
                    if (await permissions.IsPermited())
                    {
                        // The wait handle blocks a thread-pool thread, not the UI thread, until
                        // the popup's Disappearing handler sets it. Closing the popup therefore
                        // resumes this method and opens the app settings.
                        using (EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset))
                        {
                            PermissionGif permissionGif = new PermissionGif();
                            permissionGif.Disappearing += (sender2, e2) =>
                            {
                                waitHandle.Set(); // signal, that we've finished
                                permissions.OpenAppSettings();
                            };
                            await PopupNavigation.PushAsync(permissionGif, true);
                            await Task.Run(() => waitHandle.WaitOne()); //wait for the event
                        }
                    }

                    // The record is saved whether or not the prompt was shown, so a device
                    // reporting no permission need is not checked again.
                    var permissionConfiguration = new Model.PermissionsRequest { IsPErmissionGet = true };
                    App.DataBaseConfigurationsPermissions.SaveItem(permissionConfiguration);
                }
            }
        }

        public SearchBar SearchBarPromotions
        {
            get { return searchBarPromotions; }
        }

        private void TapGestureRecognizerNext_OnTapped(object sender, EventArgs e)
        {
            // Positions run from 0 to Count − 1; with three offers the Next tap moves from 0 to 1
            // to 2 and then stops.
            if (CarouselZoos.Position != _promotionvm.OffersList.Count - 1)
            {
                CarouselZoos.Position++;

                SetVisibilityArrows();
            }
        }

        private void TapGestureRecognizerPrevious_OnTapped(object sender, EventArgs e)
        {
            if (CarouselZoos.Position != 0)
            {
                CarouselZoos.Position--;

                SetVisibilityArrows();
            }
        }

        public void SetVisibilityArrows()
        {
            if (_promotionvm.CanShowCarouselAdOffer)
            {
                // Arrows are updated only when the carousel ad offer is shown. At position 0 the
                // left arrow is hidden, and at the last position the right arrow is hidden; with
                // one offer both are hidden.
                ArrowLeft.IsVisible = CarouselZoos.Position == 0 ? false : true;

                ArrowRight.IsVisible = CarouselZoos.Position == _promotionvm.OffersList.Count - 1 ? false : true;
            }
        }

        private void CarouselZoos_OnItemSelected(object sender, PositionChangedEventArgs e)
        {
            SetVisibilityArrows();
        }

        void SeeAll(object sender, EventArgs args)
        {

            // The tapped control's BindingContext is the CatalogPrice row it belongs to; any other
            // context is ignored.
            var catalogPriceSelected = ((BindableObject)sender).BindingContext as CatalogPrice;
            if (catalogPriceSelected == null)
                return;
            _promotionvm.SeeAllCommand(catalogPriceSelected);
        }
    }
}
