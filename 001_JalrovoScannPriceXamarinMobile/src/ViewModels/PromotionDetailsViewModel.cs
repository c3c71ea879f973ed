/*
 * Backs a promotion detail page for one catalog price entry. The constructor copies the entry's
 * fields, resolves the product, catalog price, cart, message and navigation services, and sends
 * two view statistics in the background. InitializationAsync must run afterwards to check whether
 * the product image exists and to swap in no_image.png when it does not. The share and add-to-cart
 * commands both need a locally stored user and offer registration otherwise. Sharing posts to
 * Facebook, records a share statistic and grants points; adding to the cart opens a popup that
 * receives the cart API and the notifier.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Linq;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Product;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Cart;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class PromotionDetailsViewModel : INotifyPropertyChanged
    {

        private readonly IProductApi _productApi;

        public int IDProduct { get; set; }
        public string ProductName { get; set; }
        public string Barcod { get; set; }
        /// <summary>
        /// This price is used in the Facebook post text and is passed to the cart popup.
        /// </summary>
        public decimal PriceCatalog { get; set; }

        /// <summary>
        /// The product this detail page shows, named by its share statistic.
        /// </summary>
        public CatalogPrice _catalogPriceFacebook;

        /// <summary>
        /// Each read of this property creates a new Command wrapping AddCart.
        /// </summary>
        public ICommand AddCartCommand => new Command(AddCart);
              

        public ICommand PostFacebookCommand => new Command(PostFacebook);

        /// <summary>
        /// PostFacebook sends this image when CanShowProductImage is false. The no_image.png value
        /// set by InitializationAsync is never posted.
        /// </summary>
        string _noImage = "http://imagens.scannprice.example/Produtos/_NoPicture.jpg";

        /// <summary>
        /// The steps after PostToWall run whether or not the post succeeded, so a share statistic
        /// and points are produced even after the error toast.
        /// </summary>
        private async void PostFacebook(object obj)
        {
            try
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();

                // Without a stored user the method only offers registration and returns, before
                // IsBusy is ever set.
                if (user == null)
                {
                    var result = await App.ShowQuestion("Usuário não Cadastrado",
                        "Para utilizar esse recurso é necessário se cadastrar. Cadastrar-se agora?", "Sim",
                        "Não");
                    if (result)
                    {
                        App.Current.ShowUserRegistrationPage(null);
                    }
                    return;
                }
                IsBusy = true;

                // The last argument is formatted with two decimals under the current culture, so a
                // PriceCatalog of 4.5 appears as 4.50 or 4,50 after "por R$".
                var isSuccess = await DependencyService.Get<IFacebookPost>(DependencyFetchTarget.GlobalInstance).PostToWall(
                  CanShowProductImage ? ImageProduct : _noImage,
                  "Ótimas ofertas todo dia!", ProductName, "https://www.facebook.com/ExampleStore/", $"{ProductName} por R${PriceCatalog:0.00}");

                IsBusy = false;

                if (isSuccess == false)
                {
                    await _notificator.Notify (ToastNotificationType.Error, ":(", "Ocorreu um erro. Por favor, tente mais tarde.", TimeSpan.FromSeconds(3));
                }

                // The user is read again after the awaited post. If none is found by then, the
                // statistic falls back to anonymous values.
                user = App.DatabaseUser.GetItems().FirstOrDefault();

                if (user != null)
                {
                    // The age is a year difference only. Birth year Y and current year Y+30 give
                    // -30, which Abs turns into 30. Months and days are ignored, so a user whose
                    // birthday falls later this year is counted one year older.
                    var ageUser = user.BirthDate.Year - DateTime.Now.Year;

                    if (ageUser < 0)
                    {
                        ageUser = Math.Abs(ageUser);
                    }

                    _statCatalogPriceProduct = new StatCatalogPriceProduct
                    {
                        AgeUser = ageUser,
                        Date = DateTime.Now,
                        Gender = user.Sex,
                        Hour = DateTime.Now,
                        IDProduct = _catalogPriceFacebook.IDProduct,
                        IDUser = user.IDClient,
                        NameProduct = _catalogPriceFacebook.ProductName
                    };
                }
                else
                {
                    // IDUser 0 and a null Gender mark a share recorded without a user.
                    _statCatalogPriceProduct = new StatCatalogPriceProduct
                    {
                        AgeUser = 0,
                        Date = DateTime.Now,
                        Gender = null,
                        Hour = DateTime.Now,
                        IDProduct = _catalogPriceFacebook.IDProduct,
                        IDUser = 0,
                        NameProduct = _catalogPriceFacebook.ProductName
                    };
                }

                var QrCode = App.StoredQrcode;

                // An empty or missing stored QR code is sent as "NoQRCode".
                if (string.IsNullOrEmpty(QrCode))
                {
                    QrCode = "NoQRCode";
                }

                await _catalogPriceProductApi.SendCatalogPriceProductFacebookStatistic(App.CurrentConfiguration.WebApiAddress, QrCode, _statCatalogPriceProduct);

                if (user != null)
                {
                    var listActions = new ActionParametersList();
                    Model.MyPoints myPoints = new Model.MyPoints();
                    // The action name passed to GeneratePoints is the entry at index 6 of
                    // actionList. Points are generated only when a user was found.
                    string action = listActions.actionList.ElementAt(6);
                    await  myPoints.GeneratePoints(App.CurrentConfiguration.WebApiAddress, action, user.IDClient);
                }
            }
            catch (Exception)
            {
                // Any exception shows a three-second error toast; the finally block clears IsBusy
                // again.
                IsBusy = false;
                await _notificator.Notify (ToastNotificationType.Error, ":(", "Ocorreu um erro. Por favor, tente mais tarde.", TimeSpan.FromSeconds(3));
            }
            finally
            {
                IsBusy = false;
            }
        }

        private ICartApi _cartApi;

        /// <summary>
        /// Opens the add-to-cart popup for a registered user. Unless IgnoreSSIDValidation is set,
        /// it also needs a non-empty Qrcode property, and shows an in-store-only alert otherwise.
        /// </summary>
        private async void AddCart()
        {
            try
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();

                if (user == null)
                {
                    var result = await App.ShowQuestion("Usuário não Cadastrado",
                        "Para utilizar esse recurso é necessário se cadastrar. Cadastrar-se agora?", "Sim",
                        "Não");
                    if (result)
                    {
                        App.Current.ShowUserRegistrationPage(null);
                    }
                    return;
                }

                // This reads App.Current.Properties directly rather than App.StoredQrcode. If the
                // key is absent, the indexer throws and the empty catch ends the method without
                // any message.
                if (!App.CurrentConfiguration.IgnoreSSIDValidation && string.IsNullOrEmpty(App.Current.Properties["Qrcode"].ToString()))
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.apptitle_message, "Funcionalidade disponível apenas dentro do Supermercado.", "Ok");
                    return;
                }

                
                // The popup gets the product id, price and name copied in the constructor, and is
                // pushed with animation.
                await PopupNavigation.PushAsync(new AddCartPopup(_cartApi, IDProduct, PriceCatalog, ProductName, null, _notificator) , true);
            }
            catch (Exception)
            {
            }
        }


        private string imageProduct;

        public string ImageProduct
        {
            get
            {
                return imageProduct;
            }
            set
            {
                imageProduct = value;               
                OnPropertyChanged("ImageProduct");
            }
        }


        public DateTime OfferShelfValid { get; set; }

        private bool _canShowProductImage;

        /// <summary>
        /// The value stays false until InitializationAsync sets it, so a share made before then
        /// uses the fallback image.
        /// </summary>
        public bool CanShowProductImage
        {
            get
            {
                return _canShowProductImage;
            }
            set
            {
                _canShowProductImage = value; OnPropertyChanged("CanShowProductImage");
            }
        }

        ICatalogPriceApi _catalogPriceProductApi;

        private IMessageService _messageServices;

        private IToastNotificator _notificator;

        private INavigationService _navigation;

        private bool _isBusy;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        private StatCatalogPriceProduct _statCatalogPriceProduct;

        private StatCatalogPrice _statCatalogPrice;

        public PromotionDetailsViewModel(CatalogPrice cp, IToastNotificator notificator)
        {
            IDProduct = cp.IDProduct;
            ProductName = cp.ProductName;
            Barcod = cp.Barcod;

            PriceCatalog = cp.PriceCatalog;

            OfferShelfValid = cp.OfferShelfValid;

            ImageProduct = cp.ImageProduct;

            _notificator = notificator;

            _productApi = DependencyService.Get<IProductApi>(DependencyFetchTarget.GlobalInstance);

            _catalogPriceProductApi =DependencyService.Get<ICatalogPriceApi>(DependencyFetchTarget.GlobalInstance);

            _cartApi = DependencyService.Get<ICartApi>(DependencyFetchTarget.GlobalInstance);

            _messageServices = DependencyService.Get<IMessageService>(DependencyFetchTarget.GlobalInstance);

            _navigation = DependencyService.Get<INavigationService>(DependencyFetchTarget.GlobalInstance);

            // Statistic building and sending sit in a try block with an empty catch. A failure
            // reading the user database leaves the statistics unsent without affecting the page
            // fields set above.
            try
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();

                if (user != null)
                {
                    // The age is the same year-only difference as in PostFacebook.
                    var ageUser = user.BirthDate.Year - DateTime.Now.Year;

                    if (ageUser < 0)
                    {
                        ageUser = Math.Abs(ageUser);
                    }

                    _statCatalogPriceProduct = new StatCatalogPriceProduct
                    {
                        AgeUser = ageUser,
                        Date = DateTime.Now,
                        Gender = user.Sex,
                        Hour = DateTime.Now,
                        IDProduct = cp.IDProduct,
                        IDUser = user.IDClient,
                        NameProduct = cp.ProductName
                    };

                    // The sector statistic carries cp.CatalogSetor rather than the product.
                    _statCatalogPrice = new StatCatalogPrice
                    {
                        IDUser = user.IDClient,
                        AgeUser = ageUser,
                        Gender = user.Sex,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameSector = cp.CatalogSetor
                    };
                }
                else
                {
                    // Without a stored user, both statistics use IDUser 0, AgeUser 0 and a null
                    // Gender.
                    _statCatalogPriceProduct = new StatCatalogPriceProduct
                    {
                        AgeUser = 0,
                        Date = DateTime.Now,
                        Gender = null,
                        Hour = DateTime.Now,
                        IDProduct = cp.IDProduct,
                        IDUser = 0,
                        NameProduct = cp.ProductName
                    };

                    _statCatalogPrice = new StatCatalogPrice
                    {
                        IDUser = 0,
                        AgeUser = 0,
                        Gender = null,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameSector = cp.CatalogSetor
                    };
                }

                var QrCode = App.StoredQrcode;

                if (string.IsNullOrEmpty(QrCode))
                {
                    QrCode = "NoQRCode";
                }                

                // This entry is kept so PostFacebook can fill its share statistic with the entry's
                // product id and name.
                _catalogPriceFacebook = cp;

                // The task is not awaited, so the constructor returns at once. The product
                // statistic is sent before the sector statistic, and both use the QrCode resolved
                // above.
                Task.Run(async () =>
                {
                    await _catalogPriceProductApi.SendCatalogPriceProductStatistic(App.CurrentConfiguration.WebApiAddress, QrCode, _statCatalogPriceProduct);
                    await _catalogPriceProductApi.SendCatalogPriceStatistic(App.CurrentConfiguration.WebApiAddress, QrCode, _statCatalogPrice);                   
                });

            }
            catch (Exception)
            {
                
            }

        }


        /// <summary>
        /// This must be awaited after construction. HasImage is asked about ImageProduct, and a
        /// false answer replaces it with no_image.png.
        /// </summary>
        public async Task InitializationAsync() {

            CanShowProductImage = await _productApi.HasImage(ImageProduct);

            if (!CanShowProductImage)
                ImageProduct = "no_image.png";
        }



        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, and an empty name raises nothing.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null && propertyName != string.Empty)
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        }
    }
}
