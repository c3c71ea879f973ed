/*
 * Backs the product search screen. GetProduct asks the product API about a scanned barcode. On
 * success it hands the result to LoadProductAndSimilar, which copies it into bindable properties,
 * fetches similar products for its ID and group, sorts them, marks a best buy, colors each one
 * against the scanned product and reports a search statistic. Every setter raises PropertyChanged
 * through OnPropertyChanged so bound views refresh. The sort commands replace SimilarProducts with
 * a reordered copy, so they need a load to have filled it first. Services come from the
 * Xamarin.Forms DependencyService, and loading reads the app-wide "Qrcode" property and the first
 * locally stored user.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Product;
using Plugin.Toasts;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    /// <summary>
    /// Exposes one scanned product's fields and its similar products for binding; it is created
    /// without arguments and filled by GetProduct or LoadProductAndSimilar.
    /// </summary>
    public class SearchProductViewModel : INotifyPropertyChanged
    {
        private IProductApi _productApi;
        private bool _flagOrderPrice = false; //Controle de ordenação por preço (desc/crec)
        /// <summary>
        /// Rebuilt inside the background task on each load and sent as the search statistic; only
        /// the latest record is kept.
        /// </summary>
        private StatPriceConsultation _productSearch;
        private string _imageProduct;
        private bool _showGridError;
        private IMessageService _message;
        private string _barcodeNotFound;
        private IToastNotificator _notificator;
        private string _phraseReferenceValue;

        /// <summary>
        /// Setting it also raises PhraseReferenceValue, because that computed text has no setter
        /// and the UnitReference and ValueReference setters do not announce it.
        /// LoadProductAndSimilar sets those two first so the refreshed phrase uses the new values.
        /// </summary>
        public bool CanShowPhraseReferenceValue
        {
            get { return _canShowPhraseReferenceValue; }
            set
            {
                _canShowPhraseReferenceValue = value;
                OnPropertyChanged(nameof(PhraseReferenceValue));
                OnPropertyChanged(nameof(CanShowPhraseReferenceValue));
            }

        }

        /// <summary>
        /// Formats the reference price with two decimals and at least one integer digit in the
        /// current culture, e.g. UnitReference "kg" and ValueReference 12.5 give "Preço por kg:
        /// 12.50".
        /// </summary>
        public string PhraseReferenceValue => $"Preço por {UnitReference}: {ValueReference:###0.00}";

        public bool CanShowPhraseSaveMoneyKG
        {
            get { return _canShowPhraseSaveMoneyKG; }
            set
            {
                _canShowPhraseSaveMoneyKG = value;
                OnPropertyChanged(nameof(CanShowPhraseSaveMoneyKG));
            }
        }

        public bool CanShowSaveMoneyAmount
        {
            get { return _canShowSaveMoneyAmount; }
            set
            {
                _canShowSaveMoneyAmount = value;
                OnPropertyChanged(nameof(CanShowSaveMoneyAmount));
            }
        }




        public decimal NetWeight
        {
            get { return _netWeight; }
            set
            {
                _netWeight = value;
                OnPropertyChanged(nameof(NetWeight));
            }
        }

        /// <summary>
        /// Holds the barcode of the last failed lookup; GetProduct clears it at the start of each
        /// attempt.
        /// </summary>
        public string BarcodeNotFound
        {
            get { return _barcodeNotFound; }
            set
            {
                _barcodeNotFound = value;
                OnPropertyChanged(nameof(BarcodeNotFound));
            }
        }

        private bool _canShowData;
        private bool _canShowPhraseReferenceValue;
        private bool _canShowPhraseSaveMoneyKG;
        private bool _canShowSaveMoneyAmount;
        private decimal _netWeight;

        /// <summary>
        /// Set to true by GetProduct only after a successful load; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool CanShowData
        {
            get { return _canShowData; }
            set
            {
                _canShowData = value;
                OnPropertyChanged(nameof(CanShowData));
            }
        }


        /// <summary>
        /// Set to false by the constructor and again by each load; no code here sets it true.
        /// </summary>
        public bool ShowGridError
        {
            get { return _showGridError; }
            set
            {
                _showGridError = value;
                OnPropertyChanged(nameof(ShowGridError));
            }
        }

        public int _idPro;

        public int IDPro
        {
            get { return _idPro; }
            set
            {
                _idPro = value;
                OnPropertyChanged(nameof(IDPro));
            }
        }

        private int _idProduct;
        private string _productName;
        private string _barcode;
        private string _ncm;
        private string _unit;
        private decimal _value;
        private string _unitReference;
        private decimal _valueReference;
        private int _group;
        private bool _isBestBuy;
        private decimal _saveMoneyKG;

        public int IDProduct
        {
            get { return _idProduct; }
            set
            {
                _idProduct = value;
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
            get { return _barcode; }
            set
            {
                _barcode = value;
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

        public bool IsBestBuy
        {
            get { return _isBestBuy; }
            set
            {
                _isBestBuy = value;
                OnPropertyChanged(nameof(IsBestBuy));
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

        private ObservableCollection<Product> _similarProducts;

        public ObservableCollection<Product> SimilarProducts
        {
            get { return _similarProducts; }
            set
            {
                _similarProducts = value;
                OnPropertyChanged(nameof(SimilarProducts));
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

        /// <summary>
        /// Each read builds a new Command bound to the matching sort method; all three reorder the
        /// current SimilarProducts, so a load must have filled it first.
        /// </summary>
        public ICommand SortByPriceCommand => new Command(this.SortByPrice);
        public ICommand SortByNameCommand => new Command(this.SortByName);
        public ICommand SortByReferencePriceCommand => new Command(this.SortByReferencePrice);

        /// <summary>
        /// Returns false without a network call when no image name is set; otherwise reports
        /// whether the product API has an image for that name.
        /// </summary>
        public async Task<bool> GetImageProduct()
        {
            if (_imageProduct == null) { return false; }
            return await _productApi.HasImage(_imageProduct);

        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the product into the bindable properties, then awaits the similar-products
        /// request and the background statistic upload, so the returned task completes only after
        /// both.
        /// </summary>
        public async Task LoadProductAndSimilar(Product p)
        {
            IDPro = p.IDPro;
            IDProduct = p.IDProduct;
            ProductName = p.ProductName;
            Barcod = p.Barcod;
            NCM = p.Ncm;
            Unit = p.Unit;
            Value = p.Value;
            Group = p.Group;
            ImageProduct = p.ImageProduct;
            ShowGridError = false;
            IsBestBuy = p.IsBestBuy;
            UnitReference = p.UnitReference;
            ValueReference = p.ValueReference;
            SaveMoneyKG = p.SaveMoneyKG;
            // The reference phrase is shown only with a nonzero reference price and a unit to
            // quote it per. Assigning this last refreshes PhraseReferenceValue with the values
            // just set.
            CanShowPhraseReferenceValue = (ValueReference != decimal.Zero) && (!String.IsNullOrEmpty(UnitReference));

            // Reads the "Qrcode" entry, which must already exist in App.Current.Properties, and
            // passes the product's ID and group with the configured address and database.
            var response = await _productApi.GetSimilar(App.CurrentConfiguration.WebApiAddress, IDProduct,
                App.Current.Properties["Qrcode"].ToString(), Group, App.CurrentConfiguration.DataBaseMatrix);

            // A failed request only shows a three-second toast; processing then continues with the
            // same response.
            if (!response.Success)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }

            // Products with a nonzero reference price come first, cheapest first, then those
            // without one. Remaining ties put true flags before false. Example: reference prices
            // 0, 5.20 and 3.10 end up ordered 3.10, 5.20, 0.
            SimilarProducts = new ObservableCollection<Product>(
                response.CollectionResult.OrderByDescending(x => x.ValueReference != 0).ThenBy(x => x.ValueReference)
                .ThenByDescending(x=>x.CanShowPhraseSaveMoneyKG)
                .ThenByDescending(x=>x.CanShowSaveMoneyAmount)
                .ThenByDescending(x=>x.CanShowPhraseReferenceValue)
                );

            // The scanned product is marked only when it has a reference price strictly cheaper
            // per reference unit than the first similar one, or no similar product to compare
            // with. On a tie the similar product is marked. Example: 10.00 against 8.50 marks
            // SimilarProducts[0]; a scanned product without a reference price never wins.
            if (p.ValueReference != 0 && (!SimilarProducts.Any() || p.ValueReference < SimilarProducts.First().ValueReference))
                IsBestBuy = true;
            else if (SimilarProducts.Any())
                SimilarProducts[0].IsBestBuy = true;


            // Green marks a similar product whose reference price is lower than the scanned one;
            // red marks equal or higher. Example: scanned 10.00 against 8.50 is green and against
            // 10.00 is red. A similar product with reference price 0 is green whenever the scanned
            // price is positive.
            foreach (Product s in SimilarProducts)
            {
                if (ValueReference > s.ValueReference)
                    s.ValueReferenceColor = Color.Green;
                else
                    s.ValueReferenceColor = Color.Red;



            }

            // Builds and sends the search statistic on a thread-pool task; awaiting it keeps the
            // load from finishing before the upload does.
            await Task.Run(async () =>
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
                    // Age is a difference of calendar years only, so month and day are ignored. A
                    // birth year 30 years back gives -30, which Math.Abs turns into 30.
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
                        NameProduct = p.ProductName,
                        IDProduct = p.IDProduct
                    };
                }
                else
                {
                    // Without a stored user the statistic is still sent, with zero user ID and age
                    // and no gender.
                    _productSearch = new StatPriceConsultation()
                    {
                        IDUser = 0,
                        AgeUser = 0,
                        Gender = null,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameProduct = p.ProductName,
                        IDProduct = p.IDProduct
                    };
                }

                // An empty QR code value is replaced by the literal "NoQRCode" before the upload.
                var Qr = App.Current.Properties["Qrcode"].ToString();
                if (string.IsNullOrEmpty(Qr))
                    Qr = "NoQRCode";

                await _productApi.SendProductSearchStatistic(App.CurrentConfiguration.WebApiAddress, Qr, _productSearch);
            });





        }

        /// <summary>
        /// Each call flips _flagOrderPrice, so the first call sorts by Value ascending, the second
        /// descending, and so on. An exception while sorting shows a toast instead of propagating.
        /// </summary>
        public async void SortByPrice(object obj)
        {
            _flagOrderPrice = !_flagOrderPrice;
            try
            {
                SimilarProducts = _flagOrderPrice
                    ? new ObservableCollection<Product>(SimilarProducts.OrderBy(x => x.Value))
                    : new ObservableCollection<Product>(SimilarProducts.OrderByDescending(x => x.Value));

            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater,
                    TimeSpan.FromSeconds(3));
                

            }
        }

        /// <summary>
        /// Sorts ascending by product name and leaves _flagOrderPrice alone, so the next price sort
        /// keeps alternating from where it was.
        /// </summary>
        public void SortByName(object obj)
        {
            SimilarProducts = new ObservableCollection<Product>(SimilarProducts.OrderBy(x => x.ProductName));
        }

        /// <summary>
        /// Plain ascending order on ValueReference, so products with a zero reference price move
        /// ahead of those with a positive one, unlike the order set in LoadProductAndSimilar.
        /// </summary>
        private void SortByReferencePrice(object obj)
        {
            SimilarProducts = new ObservableCollection<Product>(SimilarProducts.OrderBy(x => x.ValueReference));
        }

        /// <summary>
        /// Resolves the product API, message service and toast notificator from DependencyService;
        /// no product data is loaded here.
        /// </summary>
        public SearchProductViewModel()
        {
            _productApi = DependencyService.Get<IProductApi>();
            _message = DependencyService.Get<IMessageService>();
            _notificator = DependencyService.Get<IToastNotificator>();
            ShowGridError = false;
        }


        /// <summary>
        /// Returns true after a successful lookup, full load and points request. On failure it
        /// records the barcode in BarcodeNotFound, shows a toast chosen by HTTP status and returns
        /// false.
        /// </summary>
        public async Task<bool> GetProduct(string url, string barcode, string qrcode, string matrixdb)
        {
            BarcodeNotFound = string.Empty;
            var response = await _productApi.GetProduct(url, barcode, qrcode, matrixdb);
            if (response.Success)
            {
                await LoadProductAndSimilar(response.Result);

                CanShowData = true; //Alterar var visibilidade dos componentes (views)


                //Lancar pontos
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                // Points are requested only when a local user exists, using the third entry of the
                // action list and that user's client ID.
                if (user != null)
                {
                    var actionParameters = new ActionParametersList();
                    var generatePoints = new MyPoints();

                    //Generate Points
                    var action = actionParameters.actionList.ElementAt(2);
                    await generatePoints.GeneratePoints(App.CurrentConfiguration.WebApiAddress, action, user.IDClient);
                }
                return true;

            }
            // Not found, server error and forbidden each get their own message; any other status
            // gets the generic try-later message.
            BarcodeNotFound = barcode;
            switch (response.HttpStatusCode)
            {
                case HttpStatusCode.NotFound:
                    await _notificator.Notify(ToastNotificationType.Error, AppResources.apptitle_message,
                        AppResources.product_not_founded,
                        TimeSpan.FromSeconds(3));
                   
                    break;
                case HttpStatusCode.InternalServerError:
                    await _notificator.Notify(ToastNotificationType.Error, ":(",
                        AppResources.an_error_ocorred_in_ours_server_searchpage, TimeSpan.FromSeconds(3));
                    break;
                case HttpStatusCode.Forbidden:
                    await _notificator.Notify(ToastNotificationType.Error, AppResources.apptitle_message,
                        AppResources.please_check_wifi_connection_loginpage, TimeSpan.FromSeconds(3));
                    break;
                default:
                    await _notificator.Notify(ToastNotificationType.Error, ":(",
                        AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                    break;
            }

            // Always false here, since the success branch has already returned.
            return response.Success;
        }



        /// <summary>
        /// Raises PropertyChanged only when there is a subscriber and the name is not empty;
        /// calling it with no argument uses the caller's member name.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null && (propertyName != string.Empty))
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }
    }
}
