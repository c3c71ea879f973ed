using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Controls
{
    /// <summary>
    /// A card around one item of a list: a frame with no padding of its own.
    /// </summary>
    public class CardView : Frame
    {
        public CardView()
        {
            Padding = 0;
        }
    }
}
