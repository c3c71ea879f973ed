/*
 * Shows a recipe list bound to a RecipeViewModel created once in the constructor; each appearance
 * re-enables the drawer swipe, awaits the server-error check, then loads the data, and tapping a
 * recipe opens its detail page.
 */
using System;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;


namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class Recipe : BaseLayout
    {
        private RecipeViewModel _vm;

        public Recipe()
        {
            InitializeComponent();
            Title = AppResources.recipes;
            _vm = new RecipeViewModel();
            BindingContext = _vm;
        }

        protected async override void OnAppearing()
        {
            if (App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
            }


            base.OnAppearing();

            var errorServer = new ServerError();
            await errorServer.CallPageError(this);

            await _vm.LoadAsync();

        }

        private void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as Model.Recipes;
            // Taps on items that are not Model.Recipes are ignored.
            if (item == null)
                return;
            // The push is not awaited, so the selection is cleared right away.
            Navigation.PushAsync(new RecipeDetail(item));

            //nao manter selected
            ListSectorListView.SelectedItem = null;
        }


        protected override bool OnBackButtonPressed()
        {
            App.Current.ShowMainPage();
            // Returning true stops the default back navigation.
            return true;
        }




    }
}
