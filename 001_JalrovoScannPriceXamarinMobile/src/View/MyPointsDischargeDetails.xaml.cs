/*
 * Page that builds its view model from the passed parameters and confirm button, binds to it, and
 * has it load data whenever the page appears.
 */
using Jalrovo.ScannPriceXamarin.Mobile;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model ;
using System ;
using Xamarin.Forms ;
using Xamarin.Forms.Xaml ;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{	
	public partial class MyPointsDischargeDetails
	{	
        private MyPointsDischargeDetailsViewModel _vm;
        public MyPointsDischargeDetails (ParametersRecuePoints parameters)
		{
			InitializeComponent ();
            Title = AppResources.my_points + " " + AppResources.discharge;
            // Runs after InitializeComponent, which creates buttonConfirm from the XAML.
            _vm = new MyPointsDischargeDetailsViewModel(this, parameters, buttonConfirm);            
            BindingContext = _vm;     
        }

        protected async override void OnAppearing()
        {
            // Runs on every appearance, so data reloads each time.
            await _vm.LoadAsync();            
        }
    }
}
