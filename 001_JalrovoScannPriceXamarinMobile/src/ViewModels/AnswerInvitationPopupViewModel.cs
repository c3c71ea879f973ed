/*
 * Backs the popup where the user answers a shared-list invitation, with the bound
 * IsAcceptInvitation flag deciding the answer. Ok posts that answer to the list web API, records
 * status A or R on the invitation and saves it to the local invitation store. When the invitation
 * is accepted it reloads the passed-in shopping-list selector, and in every case it then closes
 * the popup.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    class AnswerInvitationPopupViewModel : INotifyPropertyChanged
    {
        private string _textInvitation;
        private IListShoppingApi _listShoppingApi;
        private SharedListInvitation _invitation;
        /// <summary>
        /// Defaults to false, so confirming without setting it answers as a rejection.
        /// </summary>
        private bool _isAcceptInvitation;
        private SelectShoppingListViewModel _selectShoppingListViewModel;

        public AnswerInvitationPopupViewModel(string textInvitation, SharedListInvitation invitation, SelectShoppingListViewModel selectShoppingListViewModel)
        {
            TextInvitation = textInvitation;
            Invitation = invitation;
            SelectShoppingListViewModel = selectShoppingListViewModel;
            _listShoppingApi = DependencyService.Get<IListShoppingApi>();
        }


        public string TextInvitation
        {
            get { return _textInvitation; }
            set
            {
                // The setters skip notification when the value is unchanged.
                if (value == _textInvitation) return;
                _textInvitation = value;
                OnPropertyChanged("TextInvitation");
            }
        }

        public SelectShoppingListViewModel SelectShoppingListViewModel
        {
            get { return _selectShoppingListViewModel; }
            set
            {
                if (Equals(value, _selectShoppingListViewModel)) return;
                _selectShoppingListViewModel = value;
                OnPropertyChanged("SelectShoppingListViewModel");
            }
        }

        public bool IsAcceptInvitation
        {
            get { return _isAcceptInvitation; }
            set
            {
                if (value == _isAcceptInvitation) return;
                _isAcceptInvitation = value;
                OnPropertyChanged("IsAcceptInvitation");
            }
        }

        public SharedListInvitation Invitation
        {
            get { return _invitation; }
            set
            {
                if (Equals(value, _invitation)) return;
                _invitation = value;
                OnPropertyChanged("Invitation");
            }

        }

        public ICommand OkCommand
        {
            get
            {
                return new Command(Ok);
            }
        }

        private async void Ok(object obj)
        {
            // The flag is read once, so the post, the stored status and the reload all use the
            // same answer even if the binding changes during the call.
            bool resultDialog = IsAcceptInvitation;

            // Posted before the local update, so the stored status changes only once this call
            // returns without throwing.
            await _listShoppingApi.PostAnswerSharedlist(App.CurrentConfiguration.WebApiAddress, Invitation.IDSharedList, resultDialog);

            // A marks accepted and R marks rejected in the stored invitation.
            Invitation.Status = resultDialog ? "A" : "R";
            App.SharedListInvitation.Update(Invitation);
         

            if (resultDialog)
            {
                // The reload is awaited before closing, so the selector's data is refreshed by the
                // time the popup goes away.
                await SelectShoppingListViewModel.LoadAsync();
            }

            await PopupNavigation.PopAsync(true);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Methods

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
