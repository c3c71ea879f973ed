/*
 * Drives the popup that creates a named shopping list. ListName is bound to the entry. OkCommand
 * checks that the name is not empty, sends it with the first stored user's client id to the list
 * API, and closes the popup only when the API reports success. A conflict status shows a warning
 * that the list already exists and leaves the popup open, while CancelCommand simply closes it.
 */
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    class CreateNewListShoppingViewModel : INotifyPropertyChanged
    {     
        private string _listName;
        private IListShoppingApi _listShoppingApi;
        private IToastNotificator _toastNotificator;

        public CreateNewListShoppingViewModel()
        {
            _listName = string.Empty;
            _listShoppingApi = DependencyService.Get<IListShoppingApi>();
            _toastNotificator = DependencyService.Get<IToastNotificator>();
        }

        public ICommand OkCommand
        {
            get { return new Command(Ok); }
        }

        public ICommand CancelCommand
        {
            get { return new Command(Cancel); }
        }

        private async void Cancel(object obj)
        {
            await PopupNavigation.PopAsync(true);
        }

        private async void Ok(object obj)
        {
            // IsNullOrEmpty lets a name made only of spaces through to the API.
            if (string.IsNullOrEmpty(ListName))
            {
                await _toastNotificator.Notify(ToastNotificationType.Error, "ScannPrice", "Por favor, preencha o nome da lista de compras.", TimeSpan.FromSeconds(3.0));
                return;
            }

            // FirstOrDefault returns null when no user is stored, and the next line then throws;
            // Ok has no try block.
            var user = App.DatabaseUser.GetItems().FirstOrDefault();

            var result = await _listShoppingApi.CreateNewListShopping(App.CurrentConfiguration.WebApiAddress, user.IDClient, _listName);

            // Conflict and Success are checked separately; any other failed status closes nothing
            // and shows no message.
            if (result.HttpStatusCode == HttpStatusCode.Conflict)
            {
                _toastNotificator.HideAll();
                await _toastNotificator.Notify(ToastNotificationType.Warning, "ScannPrice", "Essa lista de compras já existe!", TimeSpan.FromSeconds(3.0));
            }

            if (result.Success)
                await PopupNavigation.PopAsync(true);

        }

        public string ListName
        {
            get { return _listName; }
            set
            {
                // Skips the event when the text is unchanged, so repeated identical writes from
                // the binding raise no PropertyChanged.
                if (value == _listName)
                    return;

                _listName = value;
                OnPropertyChanged(nameof(ListName));
            }

        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
