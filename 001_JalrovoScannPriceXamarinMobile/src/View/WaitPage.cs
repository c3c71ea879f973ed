using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    /// <summary>
    /// Covers the login page while the store's QR code is being looked up.
    /// </summary>
    public class WaitPage : ContentPage
    {
        public WaitPage()
        {
            Content = new ActivityIndicator { IsRunning = true, VerticalOptions = LayoutOptions.Center };
        }
    }
}
