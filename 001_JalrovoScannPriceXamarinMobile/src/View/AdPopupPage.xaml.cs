/*
 * Popup page showing an image from the given source, closed by its tap command.
 */
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
	public partial class AdPopupPage : PopupPage
	{
		public AdPopupPage(string source)
		{
			InitializeComponent();
			// Lets the XAML bind to OnTapCommand.
			BindingContext = this;
			this.popupImage.Source = source;
		}

		public async void OnTap(object obj)
		{
			await PopupNavigation.PopAsync ();
		}

		/// <summary>
		/// Each read builds a new Command.
		/// </summary>
		public ICommand OnTapCommand { get { return new Command(OnTap); } }
	}
}
