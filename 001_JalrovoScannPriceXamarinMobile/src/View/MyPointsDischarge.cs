/*
 * Shows a list from a view model that is built with this page and bound to it, reloads that list
 * each time the page appears, and opens a details page when an enabled row is tapped.
 */
namespace Jalrovo.ScannPriceXamarin.Mobile.View {
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Jalrovo.ScannPriceXamarin.Service;
    using Jalrovo.ScannPriceXamarin.Model;
    using Plugin.Connectivity;
    using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
    using Jalrovo.ScannPriceXamarin.Mobile.Resx;
    using Jalrovo.ScannPriceXamarin.Mobile.Controls;
    
    
    public partial class MyPointsDischarge : BaseLayout {
        
        private Jalrovo.ScannPriceXamarin.Mobile.ViewModels.MyPointsDischargeViewModel _vm;
        
        public MyPointsDischarge() {
            this.InitializeComponent();
            Title = AppResources.my_points + " - " + AppResources.discharge;
            _vm = new MyPointsDischargeViewModel(this);
            BindingContext = _vm;
        }
        public async void OnItemSelected(Object sender, ItemTappedEventArgs args) {
            var item = args.Item as ParametersRecuePoints;
            // Clearing the selection removes the row highlight once the tap is handled.
            list.SelectedItem = null;
            if (item.IsEnabled) {
                await Navigation.PushAsync(new MyPointsDischargeDetails(item));
            }
        }
        protected override async void OnAppearing() {
           // Runs on every appearance, including the return from the details page.
           await _vm.LoadAsync();
        }
    }
}
