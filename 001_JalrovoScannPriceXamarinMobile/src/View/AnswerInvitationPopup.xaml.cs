/*
 * Shows a popup for answering a shared list invitation; the page only loads its XAML and passes
 * the invitation text, the invitation and the list view model to the view model it binds to.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Rg.Plugins.Popup.Pages;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class AnswerInvitationPopup : PopupPage
    {
        public AnswerInvitationPopup(string textInvitation, SharedListInvitation invitation, SelectShoppingListViewModel selectShoppingListViewModel)
        {
            InitializeComponent();

            BindingContext = new AnswerInvitationPopupViewModel(textInvitation, invitation, selectShoppingListViewModel);
        }
    }
}
