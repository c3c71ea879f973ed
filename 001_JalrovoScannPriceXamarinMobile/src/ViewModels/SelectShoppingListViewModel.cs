/*
 * Backs a screen of shopping lists. LoadAsync first pushes a popup for each pending shared-list
 * invitation, then fetches the current user's lists from the web API and merges them into
 * ListShoppings. The ID popup and the new-list popup both call LoadAsync again when they
 * disappear, so closing either one refreshes the list. SetSelectedListShopping keeps the selection
 * flag on a single item of the bound collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Connectivity;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using ListShopping = Jalrovo.ScannPriceXamarin.Model.ListShopping;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class SelectShoppingListViewModel : INotifyPropertyChanged
    {
        private IListShoppingApi _listShoppingApi;
        private IToastNotificator _notificator;
        private ObservableCollection<ListShopping> _listShoppings;
        /// <summary>
        /// Static, so the single empty-response retry in LoadAsync is used once for the whole
        /// process, not once per view model.
        /// </summary>
        private static int _count = 0;

        public bool IsAlive { get; set; }

        public ObservableCollection<ListShopping> ListShoppings
        {
            get { return _listShoppings; }
            set
            {
                // Equals here compares references, so assigning the same collection again raises
                // no PropertyChanged.
                if (Equals(value, _listShoppings))
                {
                    return;
                }

                _listShoppings = value;
                OnPropertyChanged();
            }
        }

        public ICommand ShowMyIDCommand
        {
            get { return new Command(ShowMyID); }
        }

        private void ShowMyID(object obj)
        {
            var userID = App.DatabaseUser.GetItems().First().IDClient;
            var msg = AppResources.msg_my_id_list_shooping;

            var showMyIDPopup = new ShowMyIDPopup(userID, msg);

            // When the popup closes, the lists are fetched and merged again.
            showMyIDPopup.Disappearing += async (o, args) => { await LoadAsync(); };

            PopupNavigation.PushAsync(showMyIDPopup);
        }

        public ICommand AddNewListCommand
        {
            get { return new Command(AddNewList); }
        }

        private void AddNewList(object obj)
        {
            var createNewListShoppingPopup = new CreateNewListShopping();

            createNewListShoppingPopup.Disappearing += async (o, args) => { await LoadAsync(); };

            PopupNavigation.PushAsync(createNewListShoppingPopup);
        }

        public SelectShoppingListViewModel()
        {
            _notificator = DependencyService.Get<IToastNotificator>();
            _listShoppingApi = DependencyService.Get<IListShoppingApi>();
            IsAlive = true;
        }

        ~SelectShoppingListViewModel()
        {
            IsAlive = false;
        }

        public async Task LoadAsync()
        {
            try
            {
                // This call is not awaited, so its popups are pushed while the list request below
                // goes ahead.
                PendingInvitations();

                // If no user is stored, savedUser is null and reading IDClient below throws, which
                // the catch turns into the error toast.
                var savedUser = App.DatabaseUser.GetItems().FirstOrDefault();

                var response = await _listShoppingApi.GetAllListShoppings(App.CurrentConfiguration.WebApiAddress,
                    savedUser.IDClient);

                // An empty response triggers exactly one more request; after that the empty
                // result is kept. The invitations above are not asked again for it.
                if (!response.Any() && _count <= 0)
                {
                    _count++;
                    response = await _listShoppingApi.GetAllListShoppings(App.CurrentConfiguration.WebApiAddress,
                        savedUser.IDClient);
                }

                // A non-empty collection is kept and only lists whose IDListShopping is not
                // already present are appended, so nothing is removed. For example, current IDs
                // {1, 2} and a response of {2, 3} leave {1, 2, 3}.
                if (ListShoppings != null && ListShoppings.Any())
                {
                    foreach (var listShopping in response)
                    {
                        if (ListShoppings.All(x => x.IDListShopping != listShopping.IDListShopping))
                            ListShoppings.Add(listShopping);
                    }
                }
                else
                {
                    // A null or empty collection is replaced as a whole, which goes through the
                    // setter and raises PropertyChanged.
                    ListShoppings = new ObservableCollection<ListShopping>(response);
                }
            }
            catch (Exception)
            {
                // Any failure in the request or the merge ends in a three-second error toast, and
                // ListShoppings keeps what it held.
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater,
                    TimeSpan.FromSeconds(3), null);
            }
        }

        private async Task PendingInvitations()
        {
            // Invitations come from the local store, not the web API, and only those whose Status
            // equals "P" get a popup.
            var invitations = App.SharedListInvitation.GetItems();
            invitations = invitations.Where(x => x.Status == "P").ToArray();

            if (!invitations.Any()) return;

            foreach (var sharedListInvitation in invitations)
            {
                // Each popup is awaited before the next is pushed, and each receives this view
                // model.
                await PopupNavigation.PushAsync(
                    new AnswerInvitationPopup(
                        MessageToInvitationNotification(sharedListInvitation.OwnerUserName, sharedListInvitation.ListName), sharedListInvitation,this));
            }
        }

        /// <summary>
        /// Fills the owner's name and the list name into a fixed message for the invitation popup.
        /// </summary>
        private string MessageToInvitationNotification(string clientName, string listShoppingName)
        {
            return
                $"O usuário {clientName} está convidando você para participar da lista de compras: {listShoppingName}. Deseja aceitar?";
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Clears IsSelected on every item, then sets it on the argument, which is flagged even if
        /// it is not in ListShoppings.
        /// </summary>
        public void SetSelectedListShopping(ListShopping listShopping)
        {
            foreach (var x in ListShoppings)
            {
                x.IsSelected = false;
            }
            listShopping.IsSelected = true;
        }
    }
}
