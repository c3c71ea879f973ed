/*
 * Backs the shopping cart page. LoadAsync fetches the client's cart from the web API, sets each
 * line's image and description text, and publishes the lines as CartCollection. Save, Remove and
 * the clear command call the cart API first and change the local collection only after the server
 * reports success; they then recompute TotalSavedAmount and TotalAmount from the collection. The
 * two sort commands never contact the server and instead rebuild CartCollection in a new order.
 * Each server call reads the client id from the first row of App.DatabaseUser.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Plugin.Connectivity;
using System.ComponentModel;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Cart;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class CartViewModel : INotifyPropertyChanged
    {
        
        private IMessageService _messageServices;

        private ICartApi _cartApi;
        private ObservableCollection<CartProduct> _cartCollection;
        private decimal _totalAmount;
        private decimal _totalSavedAmount;
        /// <summary>
        /// Direction of the next price sort; it starts false, so the first OrderByPriceCommand
        /// sorts ascending.
        /// </summary>
        private bool _flagOrderPrice;
        private IToastNotificator _notificator;


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each read returns a new Command with no CanExecute, so the button stays enabled and all
        /// guarding happens inside the handler.
        /// </summary>
        public Command ClearCartCommand
        {
            get { return new Command(ClearCart); }
        }

        public Command OrderByPriceCommand
        {
            get { return new Command(OrderByPrice); }
        }

        public ICommand SortByNameCommand
        {
            get { return new Command(SortByName); }
        }

        private async void OrderByPrice(object obj)
        {
            // A cart not loaded yet (or whose load failed) counts as empty.
            if (CartCollection?.Any() != true)
            {
                _notificator.HideAll();
                await _notificator.Notify(ToastNotificationType.Info, AppResources.cart_title_cartpage, AppResources.cart_empty_cartpage, TimeSpan.FromSeconds(3.0));
                return;
            }
            // The flag is flipped before sorting, so presses alternate: the first press sets true
            // and sorts ascending by each line's TotalAmount, the second sets false and sorts
            // descending.
            _flagOrderPrice = !_flagOrderPrice;

            try
            {
                if (_flagOrderPrice)
                {
                    // A new collection is assigned instead of reordering in place, so the
                    // CartCollection setter raises PropertyChanged and bound views receive the
                    // whole new list.
                    CartCollection = new ObservableCollection<CartProduct>(CartCollection.OrderBy(x => x.TotalAmount));
                }
                else
                {
                    CartCollection = new ObservableCollection<CartProduct>(CartCollection.OrderByDescending(x => x.TotalAmount));
                }
            }
            catch (Exception ex)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
            }
        }

        private async void ClearCart(object obj)
        {
            try
            {
                // Unlike the sort commands, this check doesn't test for null, so a cart that never
                // loaded throws here and ends in the catch with the generic error toast.
                if (CartCollection.Any() == false)
                {
                    _notificator.HideAll();
                    await _notificator.Notify(ToastNotificationType.Info, AppResources.apptitle_message, AppResources.cart_empty_cartpage, TimeSpan.FromSeconds(3.0));
                    return;
                }

                // This overload is given only the client id, with no product id as in Remove.
                // First() throws when no user row is stored, which also ends in the catch.
                bool clearCartSuccess = await _cartApi.DeleteCartProduct(App.CurrentConfiguration.WebApiAddress, App.DatabaseUser.GetItems().First().IDClient);
                
                if (clearCartSuccess == false)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
                    return;
                }

                // Local state is cleared only after the server confirms; both totals then
                // recompute to 0 for the empty collection.
                CartCollection.Clear();
                CalcAmountSavedTotal();
                CalcAmountTotal();
                await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message, AppResources.shopping_cart_emptied, TimeSpan.FromSeconds(3.0));
            }
            catch (Exception)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
            }

        }

        /// <summary>
        /// Sorts ascending by the Product value on every press, with no toggle as in OrderByPrice.
        /// </summary>
        public async void SortByName(object obj)
        {
            if (CartCollection?.Any() != true)
            {
                _notificator.HideAll();
                await _notificator.Notify(ToastNotificationType.Info, AppResources.cart_title_cartpage, AppResources.cart_empty_cartpage, TimeSpan.FromSeconds(3.0));
                return;
            }  
            CartCollection = new ObservableCollection<CartProduct>(CartCollection.OrderBy(x=>x.Product));
        }

        /// <summary>
        /// Set by CalcAmountTotal; the setter raises PropertyChanged even when the value is
        /// unchanged.
        /// </summary>
        public decimal TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                _totalAmount = value;
                OnPropertyChanged(nameof(TotalAmount));
            }
        }

        public decimal TotalSavedAmount
        {
            get { return _totalSavedAmount; }
            set
            {
                _totalSavedAmount = value;
                OnPropertyChanged(nameof(TotalSavedAmount));
            }
        }

        /// <summary>
        /// Replaced whole by LoadAsync and the sort commands, and changed in place by Remove and
        /// ClearCart; the setter notifies only on replacement, while the ObservableCollection
        /// reports its own item changes.
        /// </summary>
        public ObservableCollection<CartProduct> CartCollection
        {
            get { return _cartCollection; }
            set
            {
                _cartCollection = value;
                OnPropertyChanged(nameof(CartCollection));
            }
        }

        public CartViewModel()
        {
            _messageServices = DependencyService.Get<IMessageService>();
            _cartApi = DependencyService.Get<ICartApi>();
            _notificator = DependencyService.Get<IToastNotificator>();
            _totalAmount = 0;
        }

        /// <summary>
        /// Sends a changed quantity for one cart line to the server, then applies it locally. A
        /// line without a unit price returns before any request. Being async void, callers such as
        /// EditCartProductPopupViewModel cannot await it.
        /// </summary>
        public async void Save(CartProduct cartProduct)
        {
            try
            {
                if (cartProduct.ValueUnitary.HasValue == false) return;
                var putCart = await _cartApi.PutCartsChange(App.CurrentConfiguration.WebApiAddress,
                                                            App.DatabaseUser.GetItems().First().IDClient,
                                                            cartProduct.IDProduct,
                                                            cartProduct.Amount,
                                                            cartProduct.ValueUnitary.Value,
                                                            cartProduct.SaveMoneyKG
                                                            );
                if (!putCart)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
                    return;
                }

                // The line is found by IDCartProduct in the current collection; if none matches,
                // the null dereference lands in the catch and shows the error toast.
                var cartProductUpdate = CartCollection.FirstOrDefault(x => x.IDCartProduct == cartProduct.IDCartProduct);
                cartProductUpdate.Amount = cartProduct.Amount;

                CalcAmountSavedTotal();
                CalcAmountTotal();
                
                // The format ###0.00 gives at least one integer digit and two decimals, e.g. 12.5
                // becomes 12.50, 0.5 becomes 0.50 and 1234.567 becomes 1234.57.
                cartProduct.Description = AppResources.unitary + string.Format("{0:###0.00}", cartProduct.ValueUnitary) + " - " + AppResources.qtd + cartProduct.Amount;
            }
            catch (Exception)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
            }
        }

        /// <summary>
        /// Deletes one product for the client on the server by IDProduct, then removes the matching
        /// item from the collection and recomputes both totals.
        /// </summary>
        public async void Remove(CartProduct cartProduct)
        {
            try
            {
                var removeCart = await _cartApi.DeleteCartProduct(App.CurrentConfiguration.WebApiAddress,
                                                                  App.DatabaseUser.GetItems().First().IDClient,
                                                                  cartProduct.IDProduct);
                if (!removeCart)
                {                    
                    await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
                    return;
                }

                CartCollection.Remove(cartProduct);

                CalcAmountSavedTotal();
                CalcAmountTotal();
            }
            catch (Exception ex)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
            }
        }

        /// <summary>
        /// The only awaitable entry point. On any failure CartCollection keeps its previous value,
        /// which is null before the first successful load.
        /// </summary>
        public async Task LoadAsync()
        {
            try
            {
                var getCarts = await _cartApi.GetCarts(App.CurrentConfiguration.WebApiAddress, App.DatabaseUser.GetItems().FirstOrDefault().IDClient);

                // Reuses the array when the API already returned one, so the sequence is
                // enumerated only once.
                var cartProducts = getCarts as CartProduct[] ?? getCarts.ToArray();
                var copy = new List<CartProduct>();

                // ReSharper disable once ForCanBeConvertedToForeach
                for (var i = 0; i < cartProducts.Length; i++)
                {
                    CartProduct cartProduct = cartProducts[i];

                    const string setFtpImagem = "http://imagens.product-images.example/Produtos/";
                    string urlImage = setFtpImagem + cartProduct.Barcod + ".jpg";

                    // Awaited inside the loop, so image checks run one after another, one request
                    // per product; a cart of 20 lines waits for 20 sequential checks. A missing
                    // image falls back to the bundled no_image.png.
                    bool hasImage = await _cartApi.HasImage(urlImage);

                    if (hasImage == false)
                    {
                        cartProduct.ImageProduct = "no_image.png";
                    }
                    else
                    {
                        cartProduct.ImageProduct = urlImage;
                    }

                    // A null ValueUnitary formats as an empty string here, whereas Save skips such
                    // lines entirely.
                    cartProduct.Description = AppResources.unitary + string.Format("{0:###0.00}", cartProduct.ValueUnitary) + " - " + AppResources.qtd + cartProduct.Amount;
                    copy.Add(cartProduct);
                }

                // Built from a separate list and assigned once, so the view gets a single
                // PropertyChanged instead of one change per added line.
                CartCollection = new ObservableCollection<CartProduct>(copy);
                
                CalcAmountSavedTotal();
                CalcAmountTotal();
            }
            catch (Exception)
            {              
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
            }
        }

        //Calcula o valor Total dos itens da lista de compras
        private void CalcAmountTotal()
        {
            if (CartCollection == null) return;
            // Sums each line's own TotalAmount as supplied by the API; it is not derived from
            // Amount here.
            TotalAmount = CartCollection.Sum(x => x.TotalAmount);
        }

        //Calcula o valor Total dos itens economizados da lista de compras
        private void CalcAmountSavedTotal()
        {
            if (CartCollection == null)
            {
                return;
            }

            // Lines with a null or zero SaveMoneyKG add nothing. Example: line A with Amount 3 and
            // SaveMoneyKG 1.50 adds 4.50, line B with SaveMoneyKG null is skipped, so
            // TotalSavedAmount is 4.50.
            var totalAmountSaved = CartCollection.Where(x => x.SaveMoneyKG !=null && x.SaveMoneyKG != 0);

            decimal totalSavedAmount = 0;

            foreach (var item in totalAmountSaved)
            {
                totalSavedAmount += item.Amount * item.SaveMoneyKG.Value;
            }

            TotalSavedAmount = totalSavedAmount;

        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
