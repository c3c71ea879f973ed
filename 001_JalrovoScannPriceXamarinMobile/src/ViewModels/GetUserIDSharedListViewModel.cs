/*
 * Backs a popup that sends an invitation to share a shopping list with another user, whose numeric
 * ID is typed into UserID. OkCommand posts the invitation from the first locally stored user for
 * the list given to the constructor. On success it closes the popup; otherwise it shows a toast
 * chosen by HTTP status. CancelCommand only closes the popup. IsBusy is raised around the web call
 * so the view can show progress.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class GetUserIDSharedListViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The list being shared; only its IDListShopping is read, when the invitation is posted.
        /// </summary>
        private readonly Model.ListShopping _listShopping;
        private int _userID;
        private IListShoppingApi _listShoppingApi;
        private IToastNotificator _toastNotificator;
        private bool _isBusy;

        public bool IsBusy
        {
            get => _isBusy;

            set
            {
                // Setting the same value returns early, so repeated true or false assignments
                // raise PropertyChanged only once.
                if (value == _isBusy)
                    return;
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public int UserID
        {
            get => _userID;
            set
            {
                if (value == _userID)
                    return;
                _userID = value;

                OnPropertyChanged();
            }
        }

        public GetUserIDSharedListViewModel(Model.ListShopping listShopping)
        {
            _listShopping = listShopping;

            // Both services are resolved once here from the Xamarin.Forms DependencyService and
            // reused by every OkCommand run.
            _listShoppingApi = DependencyService.Get<IListShoppingApi>();
            _toastNotificator = DependencyService.Get<IToastNotificator>();
        }

        #region Commmands
        /// <summary>
        /// Each read of the property builds a new Command; Cancel only pops the top popup and sends
        /// nothing.
        /// </summary>
        public ICommand CancelCommand => new Command(Cancel);
        private async void Cancel(object obj)
        {
            await PopupNavigation.PopAsync();
        }

        public ICommand OkCommand => new Command(Ok);
        private async void Ok(object obj)
        {
            try
            {
                IsBusy = true;
                // The sender is the first locally stored user; an empty user table makes
                // FirstOrDefault return null and the call throws, which the catch below shows as
                // the error toast.
                var sendResponse = await _listShoppingApi.PostNewInvitation(App.CurrentConfiguration.WebApiAddress, App.DatabaseUser.GetItems().FirstOrDefault().IDClient, UserID, _listShopping.IDListShopping);
                // Cleared as soon as the response arrives so the toasts below show without the
                // busy state; the finally block clears it again on every other path, including the
                // returns.
                IsBusy = false;
                if (sendResponse.Success)
                {
                    // Only a successful send closes the popup; the early return still runs the
                    // finally block.
                    await PopupNavigation.PopAsync();
                    return;
                }
                else
                {
                    // Only 409 and 404 get specific warnings; any other failure falls into
                    // default, which shows the generic error toast.
                    switch ((int)sendResponse.HttpStatusCode)
                    {
                        // A 409 is shown as a warning rather than an error, and the popup stays
                        // open in every non-success case so the user can correct the ID.
                        case 409:
                            _toastNotificator.HideAll();
                            await _toastNotificator.Notify(ToastNotificationType.Warning, "ScannPrice", "O Convite ja foi enviado.", TimeSpan.FromSeconds(5), null);
                            return;
                        case 404:
                            _toastNotificator.HideAll();
                            await _toastNotificator.Notify(ToastNotificationType.Error, "ScannPrice", "O identificador de usuário não pode ser encontrado, por favor verifique novamente.", TimeSpan.FromSeconds(5), null);
                            return;
                        default:
                            _toastNotificator.HideAll();
                            await _toastNotificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(5), null);
                            return;
                    }

                }
            }
            catch (Exception)
            {
                // Any exception closes nothing and shows the error toast; the popup stays open
                // with IsBusy cleared by finally.
                await _toastNotificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(5), null);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
