/*
 * Shows shopping lists loaded by the view model and opens a ListShopping page for the tapped list,
 * storing a memento of that page in the static Caretaker before navigating. The constructor seeds
 * the Caretaker with a memento from an empty list, so one exists before any tap. The hardware back
 * button is redirected to the main page.
 */
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SScannPrice = Jalrovo.ScannPriceXamarin.Model;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectShoppingListPage : BaseLayout
    {
        private SelectShoppingListViewModel _selectShoppingListViewModel;

        public SelectShoppingListPage()
        {
            InitializeComponent();

            _selectShoppingListViewModel = new SelectShoppingListViewModel();
            BindingContext = _selectShoppingListViewModel;

            SScannPrice.ListShopping emptyGroup = new SScannPrice.ListShopping();

            ListShopping emptyListShopping = new ListShopping(emptyGroup, _selectShoppingListViewModel);
            emptyListShopping.State = emptyListShopping;
            emptyListShopping._ListShopping = emptyGroup;
            emptyListShopping.SelectShoppingListViewModel_ = _selectShoppingListViewModel;
            // Replaced on each tap in OnItemSelected, so the Caretaker only holds the most
            // recently opened list.
            ViewModels.Caretaker.Memento = emptyListShopping.CreateMemento();
        }

        void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            var selectedListShopping = e.Item as SScannPrice.ListShopping;

            // Taps on null items or items that are not a model ListShopping are ignored.
            if (selectedListShopping == null)
            {
                return;
            }

            _selectShoppingListViewModel.SetSelectedListShopping(selectedListShopping);

            ListShopping listShopping = new ListShopping(selectedListShopping, _selectShoppingListViewModel);

            listShopping.State = listShopping;
            listShopping._ListShopping = selectedListShopping;

            listShopping.SelectShoppingListViewModel_ = _selectShoppingListViewModel;

            ViewModels.Caretaker.Memento = listShopping.CreateMemento();

            Navigation.PushAsync(listShopping);

            // Clearing the selection removes the row highlight.
            list.SelectedItem = null;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including the return from a pushed ListShopping page, so
            // the lists are reloaded each time.
            if (_selectShoppingListViewModel != null)
                await _selectShoppingListViewModel.LoadAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returns true even if ShowMainPage throws, so the default back navigation never runs.
            try
            {
                App.Current.ShowMainPage();

                return true;
            }
            catch (System.Exception) { return true; }
        }
    }
}
