/*
 * Page with one view model that the constructor builds and binds, which reloads through LoadAsync
 * each time the page appears and clears the list selection after every tap.
 */
using System;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
	public partial class MyPointsHistoric : BaseLayout
	{
        MyPointsHistoricViewModels _vm;

        public MyPointsHistoric()
		{
			InitializeComponent();
            Title = AppResources.my_points + " - " + AppResources.history;
            _vm = new MyPointsHistoricViewModels(this);
            BindingContext = _vm;
		}

        protected override async void OnAppearing()
        {
            // Runs on every appearance, so coming back to this page loads the data again.
            await _vm.LoadAsync();
        }

        public void OnItemSelected(object sender, ItemTappedEventArgs args)
        {
            // Clearing the selection removes the highlight left on the tapped row.
            list.SelectedItem = null;
        }
    }
}
