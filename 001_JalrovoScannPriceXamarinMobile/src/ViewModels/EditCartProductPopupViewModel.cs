/*
 * Backs the popup that edits one cart line. It keeps its own Quantity, seeded from the line's
 * Amount, which Plus and Fewer adjust. Save copies that quantity back to the line and hands the
 * line to the owning CartViewModel, and Remove asks the same view model to delete it. Both then
 * close the popup through PopupNavigation. The toast service is passed in by the caller rather
 * than resolved here.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Rg.Plugins.Popup.Services;
using System.ComponentModel;
using Plugin.Toasts;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class EditCartProductPopupViewModel : INotifyPropertyChanged
    {
        private int _quantity;
        private readonly IMessageService _messageServices;
        private CartProduct _cartProduct;
        private CartViewModel _vm;
        private IToastNotificator _notificator;

        public ICommand PlusCommand
        {
            get { return new Command(Plus); }
        }

        public ICommand FewerCommand
        {
            get { return new Command(Fewer); }
        }

        public ICommand SaveCommand
        {
            get { return new Command(Save); }
        }

        public ICommand CancelCommand
        {
            get { return new Command(Cancel); }
        }

        public ICommand RemoveCommand
        {
            get { return new Command(Remove); }
        }

        /// <summary>
        /// CartViewModel.Remove is async void, so the call returns at its first await: the popup
        /// closes and the success toast shows while the server delete may still be pending. A
        /// failure there is reported by CartViewModel's own error toast, not by this catch.
        /// </summary>
        private async void Remove(object obj)
        {
            try
            {
                _notificator.HideAll();

                //Remove the item in the Shopping cart
                //and update the list
                _vm.Remove(_cartProduct);
                
                await PopupNavigation.PopAsync(true);

                await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message, _cartProduct.Product + " " + AppResources.removed_editcartpopup, TimeSpan.FromSeconds(3.0));
            }
            catch (Exception ex)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
            }
        }

        public EditCartProductPopupViewModel(CartProduct cartProduct, CartViewModel vm,IToastNotificator notificator)
        {           
            this._cartProduct = cartProduct;
            _messageServices = DependencyService.Get<IMessageService>();
            _notificator = notificator;
            this._vm = vm;
            Quantity = cartProduct.Amount;
        }

        private async void Cancel(object obj)
        {
            await PopupNavigation.PopAsync(true);
        }

        /// <summary>
        /// Changed only by the constructor, Plus and Fewer; it reaches the cart line only on Save,
        /// so Cancel discards it.
        /// </summary>
        public int Quantity
        {
            get { return _quantity; }

            set
            {
                _quantity = value;
                OnPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// Método para salvar o item no carrinho de compras.
        /// </summary>
        public async void Save()
        {
            try
            {
                // Amount is set on the shared line before CartViewModel.Save sends it, and that
                // call is not awaited, so the popup closes without waiting for the server result.
                _cartProduct.Amount = Quantity;
                _vm.Save(_cartProduct);
                await PopupNavigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
            }
        }

        private void Fewer(object obj)
        {
            // Floor of 1, so at 1 Fewer does nothing. A line that arrives with Amount 0 stays at 0
            // until Plus is pressed.
            if (Quantity <= 1) return;
            Quantity--;
        }

        private void Plus(object obj)
        {
            // No upper bound on the quantity.
            Quantity++;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
