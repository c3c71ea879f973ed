/*
 * Forwards alert and action-sheet requests to whatever page is the application's MainPage at call
 * time, so view models can raise dialogs without holding a page.
 */
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View.Services
{
    public class MessageService : IMessageService
    {
        public async Task ShowAsync(string title, string message, string ok)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, ok);
        }

        /// <summary>
        /// Waits for the sheet to close but drops the chosen button text, so callers learn only
        /// that it closed.
        /// </summary>
        public async Task DisplayActionSheet(string title, string cancel, string destruction, params string[] options)
        {
            await Application.Current.MainPage.DisplayActionSheet(title, cancel, destruction, options);
        }
    }
}
