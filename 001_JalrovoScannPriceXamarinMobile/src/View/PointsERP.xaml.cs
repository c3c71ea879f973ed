/*
 * Xamarin.Forms page for the user's points, whose carousel of rescue parameters is paged with left
 * and right arrow taps. The page binds to a view model that also gets a reference to the page, and
 * after each appearance awaits an error check before loading data. Every position change updates
 * which arrows are visible.
 */
using System;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointsERP : BaseLayout
    {
        private readonly PointsERPViewModel _vm;

        public PointsERP()
        {
            InitializeComponent();

            Title = Resx.AppResources.my_points;

            _vm = new PointsERPViewModel(this);
            BindingContext = _vm;
        }

        protected override async void OnAppearing()
        {
            ServerError e = new ServerError();
            await e.CallPageError(this);

            // Runs only after the awaited error check has finished.
            await  _vm.LoadAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            App.Current.ShowMainPage();
            // Returning true marks the back press as handled, so the page goes to the main page
            // instead of the default back navigation.
            return true;
        }

        private void TapGestureRecognizerNext_OnTapped(object sender, EventArgs e)
        {
            // With three items, position 2 is last, so a tap there does nothing.
            if (CarouselZoos.Position != _vm.ParametersRescueList.Count-1)
            {
                CarouselZoos.Position = CarouselZoos.Position + 1;
                SetVisibilityArrows();
            }
        }

        private void TapGestureRecognizerPrevious_OnTapped(object sender, EventArgs e)
        {
            if (CarouselZoos.Position != 0)
            {
                CarouselZoos.Position = CarouselZoos.Position - 1;
                SetVisibilityArrows();
            }
        }

        public void SetVisibilityArrows()
        {
            // When the carousel cannot be shown, the arrows keep their current visibility.
            if (_vm.CanShowCarouselParametersRescue)
            {
                ArrowLeft.IsVisible = CarouselZoos.Position != 0;
                ArrowRight.IsVisible = !(CarouselZoos.Position == _vm.ParametersRescueList.Count - 1);
            }
        }

        private void CarouselZoos_OnItemSelected(object sender, PositionChangedEventArgs e)
        {
            SetVisibilityArrows();
        }
    }
}
