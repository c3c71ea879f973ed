/*
 * Backs the popup that edits one product of a shopping list. Quantity starts at the product's
 * Amount, and Plus and Fewer adjust it. Save writes it back to the product and calls
 * ListShoppingViewModel.Save, while DeleteCommand calls ListShoppingViewModel.Delete. Both close
 * the popup afterwards, and Cancel closes it without touching the product. The toast service is
 * resolved through DependencyService in the constructor.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Model;
using Rg.Plugins.Popup.Services;
using System.Runtime.CompilerServices;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class EditListShoppingPopupViewModel : INotifyPropertyChanged
    {
        private int _quantity;

        private ListShoppingViewModel _vm;
        private ListShoppingProduct _product;
        private IMessageService _messageServices;
        private IToastNotificator _notificator;

        public event PropertyChangedEventHandler PropertyChanged;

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

        public ICommand DeleteCommand
        {
            get { return new Command(Delete); }
        }

        private async void Cancel(object obj)
        {
            await PopupNavigation.PopAsync(true);
        }      

        /// <summary>
        /// Kept apart from the product so Cancel leaves the product's Amount unchanged; only Save
        /// copies it back.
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

        private async void Delete(object obj)
        {
            try
            {
                // Hides any toasts already shown before the removal message appears.
                _notificator.HideAll();

                //Remove the item in the Shopping list
                //and update the list
                _vm.Delete(_product);

                // Delete's outcome isn't checked here, so only an exception it throws before
                // returning reaches the catch; otherwise the popup closes and the success toast
                // names the product.
                await PopupNavigation.PopAsync(true);

                await _notificator.Notify(ToastNotificationType.Success, "ScannPrice", _product.Product + " " + AppResources.removed_editlistspopup, TimeSpan.FromSeconds(3.0));
            }
            catch (Exception ex)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
            }
        }

        /// <summary>
        /// Método para salvar o item na lista de Compras.
        /// </summary>
        public async void Save()
        {
            try
            {
                {
                    // The product passed to the constructor is the same object given to the list
                    // view model, so it holds the new quantity before the save runs.
                    _product.Amount = Quantity;

                    _vm.Save(_product);

                    await PopupNavigation.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3.0));
            }
        }

        private void Fewer(object obj)
        {
            // Floor of 1 for the quantity: 2 becomes 1, and further presses keep 1. Plus has no
            // upper limit.
            if (Quantity <= 1) return;
            Quantity--;
        }

        private void Plus(object obj)
        {
            Quantity++;
        }

        /// <summary>
        /// Quantity is set before the services are resolved; its PropertyChanged has no subscribers
        /// yet during construction.
        /// </summary>
        public EditListShoppingPopupViewModel(ListShoppingViewModel vm, ListShoppingProduct product)
        {
            _vm = vm;
            _product = product;
            Quantity = product.Amount;
            _messageServices = DependencyService.Get<IMessageService>();
            _notificator = DependencyService.Get<IToastNotificator>();
        }


        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
