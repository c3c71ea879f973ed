/*
 * Shows one recipe's details: the constructor builds a view model from the recipe, the toast
 * service and this page, then binds it, and each appearance awaits the view model's load.
 */
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class RecipeDetail:BaseLayout
    {
        RecipeDetailViewModel _vm;
        IToastNotificator _notificator;

        public RecipeDetail(Model.Recipes recipes)
        {
            this.InitializeComponent();

            Title = Resx.AppResources.recipes_details;

            _notificator = DependencyService.Get<IToastNotificator>();
            _vm = new RecipeDetailViewModel(recipes,_notificator, this);
            VideoPlayer.Pause();
            VideoPlayer.Play();
            BindingContext = _vm;
        }


        protected override async void OnAppearing()
        {

            // With a master-detail root, the swipe gesture for the side menu is switched off while
            // this page shows.
            if (App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
            }

            // The load finishes before base.OnAppearing runs.
            await _vm.LoadAsync();

            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Toasts still on screen are cleared before leaving.
            _notificator.HideAll();
            return base.OnBackButtonPressed();
        }

        private void VideoPlayer_OnPlayerStateChanged(object sender, Octane.Xam.VideoPlayer.Events.VideoPlayerStateChangedEventArgs e)
        {

        }
    }
}
