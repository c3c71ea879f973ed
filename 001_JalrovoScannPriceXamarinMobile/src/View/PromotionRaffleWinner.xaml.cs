using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionRaffleWinner : BaseLayout
    {
        #region ATTRIBUTES
        /// <summary>
        /// View model that the page binds to; created in the constructor and never replaced.
        /// </summary>
        PromotionRaffleWinnerViewModel _vm;
        Model.PromotionRaffle _promotionRaffled;
        #endregion

        #region CONSTRUCTOS
        public PromotionRaffleWinner(Model.PromotionRaffle promotionRaffled)
        {
            this.Title = AppResources.promotion_raffle;
            InitializeComponent();

            // SET VIEWMODEL TO BINDING //
            _vm = new PromotionRaffleWinnerViewModel();

            // INIT VIEWMODEL //
            Task.Run(async () =>
            {
                // Initialization runs on a background task that the constructor does not await, so
                // the page can be built and shown before the view model has finished loading the
                // raffle.
                await _vm.InitializationAsync(promotionRaffled);
            });

            // The binding context is set after InitializeComponent, so the XAML bindings resolve
            // against _vm.
            this.BindingContext = _vm;
        }
        #endregion

        #region EVENTS

        /// <summary>
        /// Adds nothing beyond the base page's appearing handling.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
        }

        #endregion
    }
}
