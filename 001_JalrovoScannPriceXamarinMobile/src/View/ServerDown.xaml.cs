/*
 * Page shown when the server is down, with its bindings resolved against a new view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ServerDown : ContentPage
	{
		public ServerDown()
		{
			InitializeComponent();
			BindingContext = new ViewModels.ServerDownViewModel();
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning false does not cancel the back press, so Xamarin.Forms goes on with its
			// default back handling.
			return false;
		}
	}
}
