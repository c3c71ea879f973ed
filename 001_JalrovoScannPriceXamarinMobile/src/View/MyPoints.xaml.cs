/*
 * Shows the points page, whose view model receives this page and serves as its binding source. On
 * each appearance it first awaits a server-error check, then loads data. Arrow taps step a
 * carousel within the bounds of the view model's list and refresh arrow visibility.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Service;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPoints : BaseLayout
    {
        MyPointsViewModel _vm = null;
        public MyPoints()
        {
            InitializeComponent();
            Title = AppResources.my_points;

            // The view model is given this page as well as being the binding context.
            _vm = new MyPointsViewModel(this);
            BindingContext = _vm;
        }

        protected override async void OnAppearing()
        {
            var serverError = new Jalrovo.ScannPriceXamarin.Mobile.ViewModels.ServerError();
            await serverError.CallPageError(this);
            // Loading starts only after the server-error check has completed.
            await _vm.LoadAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            App.Current.ShowMainPage();
            // Returning true stops the default back navigation after the main page is shown.
            return true;
        }

        private void TapGestureRecognizerNext_OnTapped(object sender, EventArgs e)
        {
            // With three items, a tap at position 2 does nothing.
            if (CarouselZoos.Position != _vm.ParametersRescueList.Count - 1)
            {
                CarouselZoos.Position += 1;
                SetVisibilityArrows();
            }          
        }

        private void TapGestureRecognizerPrevious_OnTapped(object sender, EventArgs e)
        {
            if (CarouselZoos.Position != 0)
            {
                CarouselZoos.Position -= 1;
                SetVisibilityArrows();
            }
        }

        public void SetVisibilityArrows()
        {
            if (_vm.CanShowCarouselParametersRescue)
            {
                // With a single item, both arrows end up hidden.
                ArrowLeft.IsVisible = CarouselZoos.Position == 0 ? false : true;

                ArrowRight.IsVisible = CarouselZoos.Position == _vm.ParametersRescueList.Count - 1 ? false : true;
            }           
        }

        private void CarouselZoos_OnItemSelected(object sender, PositionChangedEventArgs e)
        {
            SetVisibilityArrows();
        }
    }
}
