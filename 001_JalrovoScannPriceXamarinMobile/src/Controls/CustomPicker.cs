using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Controls
{
    /// <summary>
    /// A picker whose placeholder colour (a colour name or "#RRGGBB") and text size (a percentage
    /// of the platform's size) its renderer applies.
    /// </summary>
    public class CustomPicker : Picker
    {
        public string PlaceholderColor { get; set; }

        public new float FontSize { get; set; } = 100;
    }
}
