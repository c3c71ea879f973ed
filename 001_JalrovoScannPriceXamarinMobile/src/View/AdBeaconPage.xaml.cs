/*
 * Shows a popup page with an image from a source string, and closes the topmost popup when tapped.
 * The parameterless constructor instead creates a BeaconsViewModel, which Init then starts.
 */
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    using Rg.Plugins.Popup.Pages;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdBeaconPage : PopupPage
    {
        /// <summary>
        /// Set only by the parameterless constructor, so it stays null after the string
        /// constructor.
        /// </summary>
        private BeaconsViewModel _viewModel;

        /// <summary>
        /// Each read builds a new Command that wraps OnTap.
        /// </summary>
        public ICommand OnTapCommand => new Command(OnTap);

        public AdBeaconPage(string source)
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML reach OnTapCommand.
            BindingContext = this;
            // The string converts implicitly to an ImageSource.
            popupImage.Source = source;
        }

        public AdBeaconPage()
        {
            _viewModel = new BeaconsViewModel();
        }

        public async Task Init()
        {
            // Any exception from the view model's Init, including a null _viewModel, is caught and
            // dropped, so this task never faults.
            try
            {
                await _viewModel.Init();
            }
            catch (Exception)
            {
            }            
        }

        public async void OnTap(object obj)
        {
            // Pops whichever popup is on top of the popup stack.
            await PopupNavigation.PopAsync();
        }
    }
}
