/*
 * Shows a promotion raffle coupon page, binding it to a view model built from the given id, and
 * asks that view model to load its data whenever the page appears.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
	public partial class PromotionRaffleCoupom : BaseLayout
	{
        PromotionRaffleCoupomViewModel _vm;
        
        public PromotionRaffleCoupom (int id)
		{
            Title = AppResources.promotion_raffle;

			InitializeComponent ();
            _vm = new PromotionRaffleCoupomViewModel(id);
            this.BindingContext = _vm;
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaiting here does not hold up the page, so it is already visible while data loads.
            await _vm.LoadAsync();
        }
    }
}
