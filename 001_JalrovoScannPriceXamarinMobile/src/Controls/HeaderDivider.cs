using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Controls
{
    /// <summary>
    /// The thin line between an item's name and its details, in the app's Divider colour.
    /// </summary>
    public class HeaderDivider : BoxView
    {
        public HeaderDivider()
        {
            HeightRequest = 1;
            SetDynamicResource(ColorProperty, "Divider");
        }
    }
}
