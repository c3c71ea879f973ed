/*
 * Backs the popup that adds a product entry to a shopping list, with a quantity of at least one.
 * Save posts the item to the list web API for the first stored user and marks the entry as added.
 * It then sends an item statistic tagged with the stored QR code, flags sharing for that user and,
 * when a user exists, awards points. Dependencies come from DependencyService in the constructor,
 * and any exception ends in a generic error toast.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using ListShopping = Jalrovo.ScannPriceXamarin.Model.ListShopping;


namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class AddItensPopupViewModel : INotifyPropertyChanged
    {
        private int _quantity;
        private IListShoppingApi _listShoppingApi;
        private ProductList _productList;
        private IMessageService _messageService;
        private IToastNotificator _notificator;
        private StatListShoppingItem _statListShoppingItem;
        /// <summary>
        /// Target list; its IDListShopping is sent with the post.
        /// </summary>
        private ListShopping _listShopping;

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand PlusCommand
        {
            get
            {
                // A fresh Command is created on each read.
                return new Command(Plus);
            }
        }

        public ICommand FewerCommand
        {
            get
            {
                return new Command(Fewer);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new Command(Save);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new Command(Cancel);
            }
        }

        private async void Cancel(object obj)
        {
            // Closes the popup with animation, without saving.
            await PopupNavigation.PopAsync(true);
        }

        /// <summary>
        /// The product entry is held by reference, so the IsAdded flag set in Save is visible to
        /// whoever passed it in.
        /// </summary>
        public AddItensPopupViewModel(ProductList productList, ListShopping listShopping)
        {
            _productList = productList;
            Quantity = 1;
            _listShoppingApi = DependencyService.Get<IListShoppingApi>();
            _messageService = DependencyService.Get<IMessageService>();
            _notificator = DependencyService.Get<IToastNotificator>();
            _listShopping = listShopping;
        }

        /// <summary>
        /// The setter raises the change even when the value is unchanged.
        /// </summary>
        public int Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }


        /// <summary>
        /// Public and parameterless so the Command wraps it as a plain action; unlike the cart
        /// popup, it never closes the popup itself.
        /// </summary>
        public async void Save()
        {
            try
            {
                // First throws InvalidOperationException when no user is stored, and the catch
                // turns that into the error toast.
                var result = await _listShoppingApi.PostListShoppings(App.CurrentConfiguration.WebApiAddress,
                    App.DatabaseUser.GetItems().First().IDClient
                    , this._productList.IDProductList, Quantity, this._listShopping.IDListShopping);

                // On false nothing is marked and the popup stays open.
                if (!result)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(",
                     AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                    return;
                }
                // Set only after a true result, so the flag follows what the post reported.
                _productList.IsAdded = true;
                User user = App.DatabaseUser.GetItems().FirstOrDefault();

                #region statistics

                //Logger Statistcs
                if (user != null)
                {
                    // Same year arithmetic as the cart popup: birth year minus current year, made
                    // positive, so 25 years back gives 25; months are ignored.
                    int age = user.BirthDate.Year - DateTime.Now.Year;
                    if (age < 0)
                        age = Math.Abs(age);

                    _statListShoppingItem = new StatListShoppingItem
                    {
                        IDUser = user.IDClient,
                        AgeUser = age,
                        Gender = user.Sex,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameProductList = _productList.Description,
                        IDProductList = _productList.IDProductList,
                    };
                }
                else
                {
                    // Anonymous statistic with zero ids and age and null gender.
                    _statListShoppingItem = new StatListShoppingItem
                    {
                        IDUser = 0,
                        AgeUser = 0,
                        Gender = null,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameProductList = _productList.Description,
                        IDProductList = _productList.IDProductList,
                    };
                }

                // A "Qrcode" not yet stored counts as an empty code.
                var qrCode = App.StoredQrcode;
                // A null or empty code is sent as the NoQRCode marker.
                if (string.IsNullOrEmpty(qrCode))
                    qrCode = "NoQRCode";


                await _listShoppingApi.SendProductItemStatistic(App.CurrentConfiguration.WebApiAddress, qrCode,
                    _statListShoppingItem);


                #endregion

                #region marcar lista como compartilhada

                 // Flags sharing by the client id alone, after the statistic has been sent.
                 await _listShoppingApi.PostChangeSharedlist(App.CurrentConfiguration.WebApiAddress, App.DatabaseUser.GetItems().First().IDClient);
                #endregion
                if (user != null)
                {
                    var actionParameters = new ActionParametersList();
                    var myPoints = new Model.MyPoints();
                    // Second entry of the action list; ElementAt throws if the list has fewer than
                    // two entries.
                    var actionPonto = actionParameters.actionList.ElementAt(1);
                    await myPoints.GeneratePoints(App.CurrentConfiguration.WebApiAddress, actionPonto, user.IDClient);
                }
            }
            catch (Exception e)
            {
                // The exception detail is dropped; only the generic localized message is shown.
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                        AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        private void Fewer(object obj)
        {
            // Floor of one, matching the starting quantity.
            if (Quantity == 1)
                return;
            Quantity--;
        }

        private void Plus(object obj)
        {
            Quantity++;
        }


        #region Methods

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
