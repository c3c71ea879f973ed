/*
 * Shows details for one product: the constructor builds a view model from that product and a toast
 * notificator taken from DependencyService, starts its async initialization in the background, and
 * binds it to the page. While the page is shown, the master-detail swipe gesture is switched off,
 * and IsCurrentlyVisible tracks whether the page is on screen.
 */
using System;
using Xamarin.Forms;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class SearchProductDetails : ContentPage
    {
        private IToastNotificator _notificator;
        private SearchProductsDetailsViewModel _vm;

        public bool IsCurrentlyVisible { get; set; }

        public SearchProductDetails(Product product)
        {
            InitializeComponent();

            Title = AppResources.search_product_details;

            _notificator = DependencyService.Get<IToastNotificator>();

            _vm = new SearchProductsDetailsViewModel(product, _notificator);

            // This is not awaited, so the constructor returns before initialization ends, and
            // bound values may fill in after the page appears.
            Task.Run(async () => { await _vm.InitializationAsync(); });

            if (App.Current.MainPage is MasterDetailPage)
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;

            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            // The constructor runs once, so this turns the gesture off again each time the page
            // comes back into view.
            if (App.Current.MainPage is MasterDetailPage)
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;

            ToolbarItems.Clear();

            IsCurrentlyVisible = true;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            IsCurrentlyVisible = false;
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Dismisses any visible toasts before the default back navigation runs.
            _notificator.HideAll();
            return base.OnBackButtonPressed();
        }
    }
}
