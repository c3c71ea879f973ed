/*
 * Shows an active raffle's coupons. The raffle passed in is kept and handed to the view model,
 * which loads the coupons each time the page appears.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    /// <summary>
    /// An active raffle's coupons held by the client, newest first.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionRaffleActive : BaseLayout
    {
        readonly PromotionRaffleActiveViewModel _vm;
        readonly Model.PromotionRaffle _promotionRaffled;

        public PromotionRaffleActive(Model.PromotionRaffle promotionRaffled)
        {
            InitializeComponent();
            Title = AppResources.promotion_raffle;
            _promotionRaffled = promotionRaffled;
            _vm = new PromotionRaffleActiveViewModel();
            BindingContext = _vm;
        }

        protected override async void OnAppearing()
        {
            // Runs on every appearance, so returning to the page reloads the coupons for the same
            // raffle.
            await _vm.LoadAsync(_promotionRaffled);
        }
    }
}
