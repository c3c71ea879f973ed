/*
 * Restyles the native row that the base image-cell renderer builds, so the row's first child shows
 * its image scaled to fit inside its bounds.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.Renderers
{
    public class AspectImageCellRenderer : ImageCellRenderer
    {
        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            var cell = (LinearLayout)base.GetCellCore(item, convertView, parent, context);
            // The hard cast assumes the image is child 0 and throws InvalidCastException if the
            // layout is built any other way.
            var imageView = (ImageView)cell.GetChildAt(0);

            imageView.SetScaleType(ImageView.ScaleType.CenterInside);
            imageView.SetMaxHeight(1);
            return cell;
        }
    }
}
