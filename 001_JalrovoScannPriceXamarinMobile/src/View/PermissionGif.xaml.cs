/*
 * Popup page that binds to itself and closes itself, with animation, when its tap command runs.
 */
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermissionGif : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand OnTapCommand => new Command(OnTap);
        public PermissionGif()
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML reach OnTapCommand.
            BindingContext = this;
        }

        public async void OnTap(object obj)
        {
            await PopupNavigation.PopAsync(true);
        }
    }
}
