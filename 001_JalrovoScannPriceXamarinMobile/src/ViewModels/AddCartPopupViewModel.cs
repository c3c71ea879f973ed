/*
 * Backs the add-to-cart popup. It holds a product, its catalog price and an optional saving, and
 * lets the user step a quantity that stays at one or more. Save posts the line to the cart web API
 * for the first stored user, closes the popup, returns to the main page and shows a success toast.
 * It then awards points and sends a cart statistic, built from the user's profile or from
 * anonymous defaults and tagged with the stored QR code. Any exception along the way ends in a
 * generic error toast.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Cart;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class AddCartPopupViewModel:INotifyPropertyChanged
    {
        private int _quantity;
        private ICartApi _cartApi;
        private IMessageService _messageServices;
        private int _idProduct;
        private decimal _priceCatalog;
        private string _product;
        private IToastNotificator _notificator;
        private StatCartProduct _statCartProduct;
        /// <summary>
        /// Optional saving, forwarded unchanged to the cart post; null passes through as null.
        /// </summary>
        private decimal? _saveAmount;


        public AddCartPopupViewModel(ICartApi cartApi,int idProduct, decimal priceCatalog, string productName, decimal? saveAmount, IToastNotificator notificator)
        {
            _cartApi = cartApi;
            _idProduct = idProduct;
            _priceCatalog = priceCatalog;
            _messageServices = DependencyService.Get<IMessageService>();
            _notificator = notificator;
            _saveAmount = saveAmount;
            Product = productName;
            // Quantity starts at 1, the floor that Fewer keeps.
            Quantity = 1;
        }



        public int Quantity
        {
            get { return _quantity;}
            set
            {
                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }

        public ICommand PlusCommand
        {
            get
            {
                // Each read builds a new Command around the private handler.
                return new Command(Plus);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new Command(Cancel);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new Command(Save);
            }
        }

        public ICommand FewerCommand
        {
            get
            {
                return new Command(Fewer);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
                OnPropertyChanged("Product");
            }
        }

        #region Actions

        private void Plus(object obj)
        {
            Quantity++;
        }

        private void Fewer(object obj)
        {
            // Stops at 1, so the quantity stays at least one; Plus has no upper limit.
            if(Quantity==1)
                return;
            Quantity--;
        }

        private async void Save(object obj)
        {
            try
            {
                // Clears any toast still showing before a new outcome toast appears.
                _notificator.HideAll();

                // With no stored user, FirstOrDefault yields null and reading IDClient throws,
                // which lands in the catch and shows the error toast.
                var result = await _cartApi.PostCarts(App.CurrentConfiguration.WebApiAddress, App.DatabaseUser.GetItems().FirstOrDefault().IDClient, this._idProduct, Quantity,
                  _priceCatalog, _saveAmount);

                // On false the popup stays open, leaving retry or cancel to the user.
                if (!result)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(",
                        AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                    return;
                }

                var user = App.DatabaseUser.GetItems().FirstOrDefault();

                // Points and statistics below run only after success has been shown, so a failure
                // in them raises the error toast after the success toast.
                await PopupNavigation.PopAsync();
                App.Current.ShowMainPage();
                await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message, Product + " " + AppResources.added_to_cart_cartpage,
                    TimeSpan.FromSeconds(3));


                if (user != null)
                {
                    var actionParameters = new ActionParametersList();
                    var myPoints = new MyPoints();
                    // Takes the fourth entry of the action list; ElementAt throws if the list
                    // holds fewer than four.
                    var actionPonto = actionParameters.actionList.ElementAt(3);
                    await myPoints.GeneratePoints(App.CurrentConfiguration.WebApiAddress, actionPonto, user.IDClient);
                }

                #region statistics

                //Logger Statistcs
                if (user != null)
                {
                    // Birth year minus current year is negative for past birth dates, so Abs turns
                    // it into the difference in years: born 30 years back gives -30, then 30.
                    // Month and day are ignored.
                    var age = user.BirthDate.Year - DateTime.Now.Year;
                    if (age < 0)
                        age = Math.Abs(age);


                    _statCartProduct = new StatCartProduct
                    {
                        IDUser = user.IDClient,
                        AgeUser = age,
                        Gender = user.Sex,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameProduct = this._product,
                        IDProduct = this._idProduct,
                        Quantity = this.Quantity
                    };
                }
                else
                {
                    // With no stored user the statistic is sent anonymously, with zero id and age
                    // and null gender.
                    _statCartProduct = new StatCartProduct
                    {
                        IDUser = 0,
                        AgeUser = 0,
                        Gender = null,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameProduct = this._product,
                        IDProduct = this._idProduct,
                        Quantity = this.Quantity
                    };
                }

                // The Properties indexer throws when no Qrcode key exists, which sends control to
                // the catch; an empty stored string is replaced by the NoQRCode marker.
                var qrCode = App.Current.Properties["Qrcode"].ToString();
                if (string.IsNullOrEmpty(qrCode))
                    qrCode = "NoQRCode";


                // Sent last, after points, so a failure here undoes neither the cart post nor the
                // points call.
                await _cartApi.SendCartProductStatistic(App.CurrentConfiguration.WebApiAddress, qrCode, _statCartProduct);

                #endregion
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                       AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

    
        private async void Cancel(object obj)
        {
            // Closes the popup without posting anything.
            await PopupNavigation.PopAsync();
        }

        #endregion

        #region Methods

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
