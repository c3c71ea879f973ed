/*
 * Shows a popup whose compiled XAML layout is bound to a view model built from the passed user ID
 * and message.
 */
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowMyIDPopup
    {
        public ShowMyIDPopup(int userID, string msg)
        {
            InitializeComponent();

            BindingContext = new ShowMyIDViewModel(userID, msg);
        }

    }
}
