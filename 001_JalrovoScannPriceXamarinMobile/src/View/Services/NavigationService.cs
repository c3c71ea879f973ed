/*
 * Changes screens through the application's current MainPage. NavigateToMainUI swaps the root for
 * a NavigationPage around RootPage, and the other methods push pages modally onto whichever
 * MainPage is set.
 */
using System;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Mobile.Pages;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View.Services
{
    public class NavigationService : INavigationService
    {
        public async Task NavigateTo(Page page)
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(page);
        }

        public void NavigateToMainUI()
        {
            // Replacing MainPage drops the whole previous stack; later modal pushes go onto this
            // new NavigationPage.
            Application.Current.MainPage = new NavigationPage(new RootPage())
            {
                BarBackgroundColor = Color.FromHex(Constants.BarBackgroundColor)
            };
        }

        public async Task NavigateToDetails(object monkey)
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new Promotions());
        }

        public async Task ShowProperties()
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new Promotions());
        }

        public void PopAddUser()
        {
        }
    }
}
