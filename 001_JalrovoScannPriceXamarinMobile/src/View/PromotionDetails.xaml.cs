/*
 * Shows the details of one CatalogPrice. The constructor gives a view model the toast service,
 * starts its async setup in the background and binds the page to it. Toasts are cleared on back.
 */
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionDetails : ContentPage
    {
        private PromotionDetailsViewModel _vm;
        private IToastNotificator _notificator;

        public PromotionDetails(CatalogPrice cp)
        {
            InitializeComponent();
            _notificator = DependencyService.Get<IToastNotificator>();
            _vm = new PromotionDetailsViewModel(cp, _notificator);
            this.Title =  Resx.AppResources.details_promotionpage;

            // The setup task is not awaited, so the constructor returns at once and the binding
            // below can attach before the view model has finished loading.
            Task.Run(async () =>
            {
                await _vm.InitializationAsync();
            });
            BindingContext = _vm;
        }

        protected override bool OnBackButtonPressed()
        {
            // Hides any open toasts so that none stay on screen after leaving the page.
            _notificator.HideAll();
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            // The swipe gesture is turned off only when the main page is a MasterDetailPage.
            if (App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
            }
            base.OnAppearing();
        }
    }
}
