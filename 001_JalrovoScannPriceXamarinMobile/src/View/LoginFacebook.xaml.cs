/*
 * Code-behind for a XAML-defined page whose only work is building the controls declared in its
 * compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginFacebook : ContentPage
    {
        public LoginFacebook()
        {
            InitializeComponent();
        }
    }
}
