/*
 * Shows one shopping list and sends the user's actions to a ListShoppingViewModel, which the
 * constructor builds from the list, this page and the selection view model. Each time the page
 * appears, it turns on the master-detail swipe gesture, runs a server-error check, loads the data
 * and sets the toolbar icons, in that order. Any exception in that sequence is swallowed. Tapping
 * a product opens an edit popup, the Mark and Delete handlers act on the product bound to the
 * sending element, and a button pushes a group page for the same list. A State page reference can
 * be saved and restored through Memento objects.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Controls;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListShopping : BaseLayout
    {
        #region Private Variables

        private Model.ListShopping _listShopping;
        private ListShoppingViewModel _vm;

        #endregion

        #region Public Variables

        private ListShopping _state;
        private SelectShoppingListViewModel _selectShoppingListViewModel;

        #endregion

        #region Properties

        public Model.ListShopping _ListShopping
        {
            get { return _listShopping; }
            set { _listShopping = value; }
        }

        public ListShopping State
        {
            get { return _state; }
            set { _state = value; }
        }

        public SelectShoppingListViewModel SelectShoppingListViewModel_
        {
            get { return _selectShoppingListViewModel; }
            set { _selectShoppingListViewModel = value; }
        }

        #endregion

        #region Private Methods

        public ListShopping(Model.ListShopping listShopping,
            SelectShoppingListViewModel selectShoppingListViewModel)
        {
            _listShopping = listShopping;
            // The view model exists before InitializeComponent, so it can become the
            // BindingContext as soon as the XAML is loaded.
            _vm = new ListShoppingViewModel(listShopping, this, selectShoppingListViewModel);
            Title = listShopping.ListName;

            InitializeComponent();
            BindingContext = _vm;

            DependencyService.Get<IToastNotificator>();
        }

        public ListShoppingViewModel VM
        {
            get { return _vm; }
            set { _vm = value; }
        }

        protected override async void OnAppearing()
        {
            try
            {
                if (App.Current.MainPage is MasterDetailPage)
                {
                    (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
                }
                ServerError serverStatus = new ServerError();
                // Awaited first, so LoadAsync starts only after the error check completes.
                await serverStatus.CallPageError(this);
                await _vm.LoadAsync();
                // Runs only after LoadAsync finishes, and is skipped if loading throws.
                _vm.ConfigureToolBarIcons();
            }
            catch (Exception)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Returning false lets the platform carry out its default back navigation.
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        private void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            // Taps on anything other than a ListShoppingProduct are ignored.
            if (!(e.Item is ListShoppingProduct selectedProduct)) return;
            // The popup push is not awaited, so the selection is cleared straight away.
            PopupNavigation.PushAsync(new EditListShoppingPopup(selectedProduct, _vm));
            // Clears the tapped row's highlight.
            list.SelectedItem = null;
        }

        #endregion Private Methods


        #region Public Methods
        
        private void Button_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ListShoppingGroup(_listShopping));
        }

        public Memento CreateMemento()
        {
            // Captures only _state, the page reference held in State.
            return (new Memento(_state));
        }

        public void SetMemento(Memento memento)
        {
            State = memento.State;
        }

        #endregion Public Methods

        private void Mark(object sender, EventArgs args)
        {
            // The sender's BindingContext identifies the row's product, and senders bound to
            // anything else are ignored.
            if (!(((BindableObject)sender).BindingContext is ListShoppingProduct item))
                return;
            _vm.MarkItem(item);
        }

        private void Delete(object sender, EventArgs args)
        {
            if (!(((BindableObject)sender).BindingContext is ListShoppingProduct item))
                return;
            _vm.Delete(item);
        }
    }
}
