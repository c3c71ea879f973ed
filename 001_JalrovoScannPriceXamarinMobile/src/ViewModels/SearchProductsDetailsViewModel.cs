/*
 * Backs the details screen for one product. The constructor copies a Product into bindable
 * properties, resolves the product and cart APIs, and starts InitializationAsync, whose task is
 * exposed as Initialization so a caller can await the image check. PostFacebookCommand posts the
 * product through a platform IFacebookPost service and then reports a Facebook statistic.
 * AddCartCommand opens the add-to-cart popup with the product's ID, price and name. The toast
 * notificator is supplied by the creator rather than resolved here.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Cart;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Product;
using Plugin.Toasts;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class SearchProductsDetailsViewModel : INotifyPropertyChanged
    {
        private IProductApi _productApi;
        /// <summary>
        /// Rebuilt on each Facebook post and sent as that post's statistic.
        /// </summary>
        private StatPriceConsultation _productSearch;
        private int _IDPro;

        private int _IDProduct;
        private string _productName;
        private string _barcod;
        private string _ncm;
        private string _unit;
        private decimal _value;
        private string _unitReference;
        private decimal _saveMoneyKG;
        private decimal _valueReference;
        private int _group;
        private string _imageProduct;

        public event PropertyChangedEventHandler PropertyChanged;

        public int IDPro
        {
            get { return _IDPro; }
            set
            {
                _IDPro = value;
                OnPropertyChanged(nameof(IDPro));
            }
        }

        public int IDProduct
        {
            get { return _IDProduct; }
            set
            {
                _IDProduct = value;
                OnPropertyChanged(nameof(IDProduct));
            }
        }

        public string ProductName
        {
            get { return _productName; }
            set
            {
                _productName = value;
                OnPropertyChanged(nameof(ProductName));
               
            }
        }

        public string Barcod
        {
            get { return _barcod; }
            set
            {
                _barcod = value;
                OnPropertyChanged(nameof(Barcod));
            }
        }

        public string NCM
        {
            get { return _ncm; }
            set
            {
                _ncm = value;
                OnPropertyChanged(nameof(NCM));
            }
        }

        public string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                OnPropertyChanged(nameof(Unit));
            }
        }

        public decimal Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged(nameof(Value));
                
            }
        }

        public string UnitReference
        {
            get { return _unitReference; }
            set
            {
                _unitReference = value;
                OnPropertyChanged(nameof(UnitReference));
            }
        }

        public decimal SaveMoneyKG
        {
            get { return _saveMoneyKG; }
            set
            {
                _saveMoneyKG = value;
                OnPropertyChanged(nameof(SaveMoneyKG));
            }
        }

        public decimal ValueReference
        {
            get { return _valueReference; }
            set
            {
                _valueReference = value;
                OnPropertyChanged(nameof(ValueReference));
            }
        }

        public int Group
        {
            get { return _group; }
            set
            {
                _group = value;
                OnPropertyChanged(nameof(Group));
            }
        }

        public string ImageProduct
        {
            get { return _imageProduct; }
            set
            {
                _imageProduct = value;
                OnPropertyChanged(nameof(ImageProduct));
            }
        }

        public ICommand PostFacebookCommand
            => new Command(PostFacebook);

        /// <summary>
        /// Placeholder image address sent with the post when CanShowProductImage is false.
        /// </summary>
        private string _noImage = "http://images.example/Produtos/_NoPicture.jpg";

        /// <summary>
        /// Posts the image, a fixed tagline, the product name, a store link and a caption with the
        /// price, e.g. Value 7.5 gives "... por R$7.50". A failed post shows a toast, and the
        /// statistic is still sent whether or not the post succeeded. An exception from either step
        /// ends in the same toast.
        /// </summary>
        private async void PostFacebook(object obj)
        {
            try
            {
                var isSuccess = await DependencyService.Get<IFacebookPost>().PostToWall(
                    CanShowProductImage ? ImageProduct : _noImage,
                    "Ótimas ofertas todo dia!",
                    ProductName,
                    "http://www.store.example/home/",
                    $"{ProductName} por R${Value:0.00}");

                if (!isSuccess)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(",
                        "Ocorreu um erro. Por favor, tente mais tarde.",
                        TimeSpan.FromSeconds(3));
                    
                }

                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
                    // Age counts calendar years only and drops the sign with Math.Abs, computed
                    // the same way as in SearchProductViewModel.
                    var idade = user.BirthDate.Year - DateTime.Now.Year;
                    if (idade < 0)
                    {
                        idade = Math.Abs(idade);
                    }

                    _productSearch = new StatPriceConsultation()
                    {
                        IDUser = user.IDClient,
                        AgeUser = idade,
                        Gender = user.Sex,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameProduct = ProductName,
                        IDProduct = IDProduct
                    };
                }
                else
                {
                    // Without a local user the statistic carries zero ID and age and no gender.
                    _productSearch = new StatPriceConsultation()
                    {
                        IDUser = 0,
                        AgeUser = 0,
                        Gender = null,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameProduct = ProductName,
                        IDProduct = IDProduct
                    };
                }

                // Requires a "Qrcode" entry in App.Current.Properties; an empty value is sent as
                // "NoQRCode".
                var Qr = App.Current.Properties["Qrcode"].ToString();
                if (string.IsNullOrEmpty(Qr))
                    Qr = "NoQRCode";

                await _productApi.SendProductSearchFacebookStatistic(App.CurrentConfiguration.WebApiAddress, Qr,
                    _productSearch);
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    "Ocorreu um erro. Por favor, tente mais tarde.",
                    TimeSpan.FromSeconds(3));

            }
        }

        private bool _canShowProductImage;
        private ICartApi _cartApi;
        private IToastNotificator _notificator;
        private INavigationService _navigation;

        public bool CanShowProductImage
        {
            get { return _canShowProductImage; }
            set
            {
                _canShowProductImage = value;
                OnPropertyChanged(nameof(CanShowProductImage));
            }
        }

        public ICommand AddCartCommand
            => new Command(AddCart);

        /// <summary>
        /// Pushes AddCartPopup onto the popup stack with the cart API, notificator, product ID,
        /// Value, name and SaveMoneyKG; this view model keeps no cart state of its own.
        /// </summary>
        private async void AddCart(object obj)
        {
            try
            {
                await
                    PopupNavigation.PushAsync(
                        new AddCartPopup(_cartApi, IDProduct, Value, ProductName, SaveMoneyKG, _notificator));
            }
            catch (Exception e)
            {
                
            }
        }

        /// <summary>
        /// Returns null when no image name is set, the name itself when the API has that image, and
        /// "no_image.png" otherwise.
        /// </summary>
        public async Task<string> GetImageProduct()
        {
            if (_imageProduct == null) { return _imageProduct; }
            
            if (await _productApi.HasImage(_imageProduct))
            {
                return _imageProduct;
            }
            return "no_image.png";
        }

        /// <summary>
        /// During construction no view can have subscribed yet, so these setters raise no events.
        /// The image check starts last, after _productApi is resolved, because InitializationAsync
        /// calls it before its first await.
        /// </summary>
        public SearchProductsDetailsViewModel(Product product, IToastNotificator notificator)
        {
            IDPro = product.IDPro;
            IDProduct = product.IDProduct;
            ProductName = product.ProductName;
            Barcod = product.Barcod;
            NCM = product.Ncm;
            Unit = product.Unit;
            Value = product.Value;
            UnitReference = product.UnitReference;
            ValueReference = product.ValueReference;
            Group = product.Group;
            SaveMoneyKG = product.SaveMoneyKG;
            ImageProduct = product.ImageProduct;

            _productApi = DependencyService.Get<IProductApi>();
            _cartApi = DependencyService.Get<ICartApi>();
            _navigation = DependencyService.Get<INavigationService>();
            _notificator = notificator;

            Initialization = InitializationAsync();
        }

        /// <summary>
        /// Sets CanShowProductImage from the API's image check. When there is no image it swaps
        /// ImageProduct for "no_image.png", so bound views show the local placeholder.
        /// </summary>
        public async Task InitializationAsync()
        {

            CanShowProductImage = await _productApi.HasImage(ImageProduct);
            if (!CanShowProductImage)
            {
                ImageProduct = "no_image.png";
            }

        }

        /// <summary>
        /// Holds the task started by the constructor. Awaiting it ensures CanShowProductImage and
        /// ImageProduct reflect the image check before they are used, for example by PostFacebook.
        /// </summary>
        public Task Initialization { get; private set; }

        /// <summary>
        /// Same guard as in SearchProductViewModel: no event without subscribers or with an empty
        /// name.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null && (propertyName != string.Empty))
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }
    }
}
