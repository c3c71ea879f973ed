/*
 * Shows the promotions for one group, with a list of offers and a carousel that has left and right
 * arrows. The view model gets this page and the group, becomes the binding context, and loads its
 * data each time the page appears. Tapping a list item opens that offer's detail page. The arrow
 * taps move the carousel within the offers list and then update which arrows show. The back button
 * goes to the main page instead of popping this one.
 */
using System;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionsAll : BaseLayout
    {
        PromotionsAllViewModel _promotionAllvm;
        public PromotionsAll(string group)
        {
            InitializeComponent();
            Title = AppResources.product_offer;
            _promotionAllvm = new PromotionsAllViewModel(this, group);
            BindingContext = _promotionAllvm;
        }


        public void OnItemSelected(object sender, ItemTappedEventArgs args)
        {
            var item = args.Item as CatalogPrice;
            if (item == null) return;
            Navigation.PushAsync(new PromotionDetails(item));
            // Clears the list's selection after the detail page is pushed.
            list.SelectedItem = null;
        }

        public SearchBar SearchBarPromotions
        {
            get { return searchBarPromotions; }

        }

        private void TapGestureRecognizerNext_OnTapped(object sender, EventArgs e)
        {
            // The last index is Count - 1, so with 5 offers the arrow stops advancing at position
            // 4.
            if (CarouselZoos.Position != _promotionAllvm.OffersList.Count - 1)
            {
                CarouselZoos.Position++;
                SetVisibilityArrows();
            }
        }

        private void TapGestureRecognizerPrevious_OnTapped(object sender, EventArgs e)
        {
            if (CarouselZoos.Position != 0)
            {
                CarouselZoos.Position--;
                SetVisibilityArrows();
            }
        }

        public void SetVisibilityArrows()
        {
            // Arrow visibility is only changed when the carousel ad offer can show; otherwise both
            // arrows keep their current state.
            if (_promotionAllvm.CanShowCarouselAdOffer)
            {
                ArrowLeft.IsVisible = CarouselZoos.Position != 0;
                ArrowRight.IsVisible = !(CarouselZoos.Position == _promotionAllvm.OffersList.Count - 1);
            }
        }

        private void CarouselZoos_OnItemSelected(object sender, PositionChangedEventArgs e)
        {
            SetVisibilityArrows();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Data is reloaded on every appearance, including when returning from a detail page.
            await _promotionAllvm.LoadAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            App.Current.ShowMainPage();
            // Returning true tells the platform the back press was handled, so it does not run its
            // own back navigation.
            return true;
        }
    }
}
