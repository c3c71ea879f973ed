using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Controls
{
    /// <summary>
    /// The "log in with Facebook" button.
    /// </summary>
    public class FacebookButton : Button
    {
    }
}
