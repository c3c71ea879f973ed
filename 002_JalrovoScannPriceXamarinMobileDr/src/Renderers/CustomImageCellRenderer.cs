/*
 * Reuses the base image-cell renderer's row and sets the row's first child to centre its image
 * without scaling. This runs again every time a row is built or recycled.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.Renderers
{
    public class CustomImageCellRenderer : ImageCellRenderer
    {
        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            var cell = (LinearLayout)base.GetCellCore(item, convertView, parent, context);

            // The hard cast assumes the image is child 0 of the LinearLayout and throws
            // InvalidCastException otherwise.
            var image = (ImageView)cell.GetChildAt(0);
            image.SetScaleType(ImageView.ScaleType.Center);                     
            
            return cell;
        }
    }
}
